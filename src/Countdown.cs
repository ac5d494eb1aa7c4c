using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from 3 when the Game scene starts, then starts play and the game music.
/// </summary>
public class Countdown : MonoBehaviour
{
    [Header("Components")]
    public Text displayCount;

    int count = 3;

    void Awake ()
    {
        // Set going on wake, before any Start, so that Game.Start can cancel it in the tutorial.
        displayCount.text = count.ToString();
        InvokeRepeating("Tick", 1f, 1f);
    }

    void Tick ()
    {
        count--;
        displayCount.text = count.ToString();

        if (count > 0) return;

        Cancel();
        FindObjectOfType<Game>().StartGame();
        Jukebox.instance.PlayGame();
    }

    public void Cancel ()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
}
