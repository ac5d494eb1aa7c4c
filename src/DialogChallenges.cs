using UnityEngine;

/// <summary>
/// Challenges dialog: each challenge is a PanelOption named after it, 0 off and 1 on.
/// </summary>
public class DialogChallenges : MonoBehaviour
{
	public Transform optionsContainer;
	
	private PanelOption[] options;
	
	private void OnEnable()
	{
		options = optionsContainer.GetComponentsInChildren<PanelOption>(true);
		
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "bomb":
					option.Set(Saving.data.challengeBomb ? 1 : 0);
					break;
					
				case "mining":
					option.Set(Saving.data.challengeMining ? 1 : 0);
					break;
					
				case "mirror":
					option.Set(Saving.data.challengeMirror ? 1 : 0);
					break;
					
				case "decay":
					option.Set(Saving.data.challengeDecay ? 1 : 0);
					break;
					
				case "mark":
					option.Set(Saving.data.challengeMark ? 1 : 0);
					break;
			}
		}
	}
	
	public void ButtonCloseSave()
	{
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "bomb":
					Saving.data.challengeBomb = option.Get() == 1;
					break;
					
				case "mining":
					Saving.data.challengeMining = option.Get() == 1;
					break;
					
				case "mirror":
					Saving.data.challengeMirror = option.Get() == 1;
					break;
					
				case "decay":
					Saving.data.challengeDecay = option.Get() == 1;
					break;
					
				case "mark":
					Saving.data.challengeMark = option.Get() == 1;
					break;
			}
		}
		
		Saving.Save();
		Dialog.Hide("challenges");
	}
}
