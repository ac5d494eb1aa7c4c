/*
 * Asks the player whether to play the tutorial, and either choice sets played and saves. The
 * tutorial path loads its puzzle into Game before loading the game scene. Closing switches the
 * menu to the puzzles panel.
 */
using UnityEngine;

public class DialogQuestion : MonoBehaviour
{
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonClose();
		}
	}
	
	public void ButtonTutorial()
	{
		SaveChoice();

		Game.mode = Mode.Tutorial;
		Game.puzzle = Resources.Load<Puzzle>("Puzzles/tutorial");
		
		Loading.LoadScene("Game");
		Jukebox.instance.Stop();
	}
	
	public void ButtonClose()
	{
		SaveChoice();
		FindObjectOfType<Menu>().ActivateScreen("panelPuzzles");
		Dialog.Hide("question");
	}
	
	public void SaveChoice()
	{
		Saving.data.played = true;
		Saving.Save();
	}
}
