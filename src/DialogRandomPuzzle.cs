/*
 * Starts a randomly generated puzzle of the chosen size, storing it in Game.puzzle with standard
 * mode and the id "random" before loading the game scene.
 */
using UnityEngine;

public class DialogRandomPuzzle : MonoBehaviour
{
	public void ButtonSmall()
	{
		Game.puzzle = RandomPuzzle.Generate(new Vector2Int(5, 5));
		StartGame();
	}
	
	public void ButtonMedium()
	{
		Game.puzzle = RandomPuzzle.Generate(new Vector2Int(10, 10));
		StartGame();
	}
	
	public void ButtonLarge()
	{
		Game.puzzle = RandomPuzzle.Generate(new Vector2Int(15, 15));
		StartGame();
	}
	
	public void ButtonRandom()
	{
		// Integer Random.Range excludes 15, so each side is picked separately from 5 to 14 and the
		// grid may be non-square.
		Game.puzzle = RandomPuzzle.Generate(new Vector2Int(Random.Range(5, 15), Random.Range(5, 15)));
		StartGame();
	}
	
	private void StartGame()
	{
		Game.mode = Mode.Standard;
		Game.puzzleID = "random";
		Loading.LoadScene("Game");
		Jukebox.instance.Stop();
	}
	
	public void ButtonClose()
	{
		Dialog.Hide("randomPuzzle");
	}
}
