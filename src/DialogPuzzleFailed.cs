/*
 * Shows the loss screen with the elapsed time after playing a sound and stopping the music.
 * Restart reloads the game scene, and Back, also bound to Escape, returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPuzzleFailed : MonoBehaviour
{
	public Text displayTime;
	
	private void OnEnable()
	{
		Audio.Play("Audio/puzzleFailed", 1f, 0.25f);
		Jukebox.instance.Stop();
		
		displayTime.text = Game.GetTime();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}
	
	public void Restart()
	{
		Loading.LoadScene("Game");
		Helper.ButtonClick();
	}
	
	public void Back()
	{
		Loading.LoadScene("Menu");
		Helper.ButtonClick();
	}
}
