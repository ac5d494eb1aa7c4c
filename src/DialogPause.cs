/*
 * Pauses play while the pause dialog exists. Enabling it clears Game.playing and stops the
 * stopwatch, and destroying it restores both, so the timer resumes on destroy, not on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPause : MonoBehaviour
{
	private void OnEnable()
	{
		Game.playing = false;
		Game.stopwatch.Stop();
	}
	
	private void OnDestroy()
	{
		Game.playing = true;
		Game.stopwatch.Start();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonContinue();
		}
	}
	
	public void ButtonContinue()
	{
		Dialog.Hide("pause");
	}
	
	public void ButtonRestart()
	{
		Loading.LoadScene("Game");
	}
	
	public void ButtonOptions()
	{
		Dialog.Show("options", true);
	}
	
	public void ButtonMenu()
	{
		Jukebox.instance.Stop();
		Loading.LoadScene("Menu");
	}
}
