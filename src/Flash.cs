using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles its object's graphic flashes times, interval seconds apart, then removes itself.
/// </summary>
public class Flash : MonoBehaviour
{
    public float flashes;
    public float interval;

    Graphic graphic;
    int count;

    void Start ()
    {
        // Effects sets the fields just after AddComponent, so they are read here and not in Awake.
        graphic = GetComponent<Graphic>();
        InvokeRepeating("Toggle", interval, interval);
    }

    void Toggle ()
    {
        if (count >= flashes)
        {
            graphic.enabled = true;
            CancelInvoke();
            Destroy(this);
            return;
        }

        graphic.enabled = !graphic.enabled;
        count++;
    }
}
