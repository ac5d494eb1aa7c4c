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
			option.Set(Challenge(option.name) ? 1 : 0);
		}
	}
	
	public void ButtonCloseSave()
	{
		foreach(PanelOption option in options)
		{
			Challenge(option.name) = option.Get() == 1;
		}
		
		Saving.Save();
		Dialog.Hide("challenges");
	}
	
	/// <summary>
	/// The saved challenge that the option of that name shows.
	/// </summary>
	private ref bool Challenge(string _name)
	{
		switch(_name)
		{
			case "bomb":
				return ref Saving.data.challengeBomb;
				
			case "mining":
				return ref Saving.data.challengeMining;
				
			case "mirror":
				return ref Saving.data.challengeMirror;
				
			case "decay":
				return ref Saving.data.challengeDecay;
				
			case "mark":
				return ref Saving.data.challengeMark;
		}
		
		throw new System.ArgumentException("No challenge is named " + _name);
	}
}
