/*
 * Shows the win screen: it plays a sound, stops the music, fills in the time, title and thumbnail,
 * awards credits, records the puzzle with its seconds and checks achievements, while fireworks
 * spawn behind it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPuzzleCompleted : MonoBehaviour
{
	public Thumbnail thumbnail;
	
	[Header("Components")]
	public Text displayTime;
	public Text displayTitle;
	
	[Header("Bonus")]
	public GameObject displayBonus;
	public Text displayCredits;
	
	private void OnEnable()
	{
		Audio.Play("Audio/puzzleCompleted", 1f, 0.25f);
		Jukebox.instance.Stop();
		
		displayTime.text = Game.GetTime();
		displayTitle.text = Game.puzzle.title;
		
		thumbnail.Generate(Game.puzzle);
		
		// Runs before the puzzle is saved below, so its already-completed check reads the data as
		// it was before this call.
		CalculateBonus();
		Saving.SavePuzzle(Game.puzzleID, Game.GetSeconds());
		Steam.CheckAchievements();
	}
	
	private void Awake()
	{
		// Spawns fireworks at once and then every 0.1 s while this object lives. Each one is
		// destroyed after 2 s, so about 20 exist at a time.
		InvokeRepeating("Fireworks", 0, 0.1f);
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}
	
	/// <summary>
	/// A first completion pays by the larger side: 5 gives 50, 10 gives 100 and any other size
	/// gives 150, so a 10 x 15 puzzle gives 150. A repeat pays 10. The credits achievement checks
	/// the total including this bonus before it is added.
	/// </summary>
	private void CalculateBonus()
	{
		int bonus = 0;
		
		if(!Saving.PuzzleAlreadyCompleted(Game.puzzleID))
		{
			switch(Mathf.Max(Playfield.instance.size.x, Playfield.instance.size.y))
			{
				case 5:
					bonus = 50;
					break;
					
				case 10:
					bonus = 100;
					break;
					
				default:
					bonus = 150;
					break;
			}
		}
		else
		{
			bonus = 10;
		}
		
		if(Playfield.instance.size.x == 5 && Playfield.instance.size.y == 5)
		{
			Steam.Achievement("COMPLETE_5X5");
		}
		
		if(Playfield.instance.size.x == 10 && Playfield.instance.size.y == 10)
		{
			Steam.Achievement("COMPLETE_10X10");
		}
		
		if(Playfield.instance.size.x == 15 && Playfield.instance.size.y == 15)
		{
			Steam.Achievement("COMPLETE_15X15");
		}
		
		if(Saving.data.challengeBomb)
		{
			Steam.Achievement("BOMB_CHALLENGE");
		}
		
		if(Saving.data.credits + bonus >= 1000)
		{
			Steam.Achievement("STARS_COLLECT");
		}
		
		Saving.data.credits += bonus;
		
		if(bonus > 0)
		{
			displayCredits.text = string.Format("+{0}", bonus);
		}
		else
		{
			displayBonus.SetActive(false);
		}
	}
		
	private void Fireworks()
	{
		GameObject instance = Instantiate(Data.prefabs["fireworks"], transform.parent);
		Vector2 pos = Vector2.zero;
		
		// Integer Random.Range excludes its upper bound; positions span the screen size centred on
		// the parent's origin.
		pos.x = Random.Range(-Screen.width/2, Screen.width /2);
		pos.y = Random.Range(-Screen.height/2, Screen.height /2);
		
		instance.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		// Making it the first sibling draws it behind the parent's other children.
		instance.transform.SetAsFirstSibling();
		
		Destroy(instance, 2f);
	}
	
	public void Back()
	{
		Loading.LoadScene("Menu");
		Helper.ButtonClick();
	}
}
