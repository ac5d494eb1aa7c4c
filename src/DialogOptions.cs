/*
 * Shows the settings panel. Each PanelOption is loaded from the saved data when the panel is
 * enabled, and its value is written back when the panel closes with saving. Options are matched by
 * their GameObject name, so an option whose name fits no case is neither filled nor saved. The
 * same panel accepts codes typed into codeInput: a few fixed codes grant credits, packs or styles,
 * and any other text is compared with the password of each available puzzle pack.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOptions : MonoBehaviour
{
	public Transform optionsContainer;
	public GameObject buttonContainer;
	public InputField codeInput;
	public GameObject blockColor;
	public GameObject blockPenalties;
	
	/// <summary>
	/// Filled in OnEnable and read by OnClose and Update, so both rely on the panel having been
	/// enabled first.
	/// </summary>
	private PanelOption[] options;
	
	private void OnEnable()
	{
		// Passing true includes inactive children, so options on hidden parts of the panel still
		// load and save.
		options = optionsContainer.GetComponentsInChildren<PanelOption>(true);
		
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "resolution":
					// Builds the resolution choices before the saved value is applied to this
					// option.
					GetResolutions(option);
					option.Set(Saving.data.settingResolution);
					break;
				
				case "display":
					option.Set(Saving.data.settingDisplay);
					break;
					
				case "thumbnails":
					option.Set(Saving.data.settingThumbnails);
					break;
					
				case "music":
					option.Set(Saving.data.settingMusic);
					break;
					
				case "sound":
					option.Set(Saving.data.settingSound);
					break;
					
				case "penalties":
					option.Set(Saving.data.settingPenalties);
					break;
					
				case "penaltiesNumber":
					option.Set(Saving.data.settingPenaltiesNumber);
					break;
					
				case "hint":
					option.Set(Saving.data.settingHint);
					break;
					
				case "displayTime":
					option.Set(Saving.data.settingDisplayTime);
					break;
					
				case "fade":
					option.Set(Saving.data.settingFadeNumbers);
					break;
					
				case "draw":
					option.Set(Saving.data.settingDrawingMode);
					break;
					
				case "color":
					option.Set(Saving.data.settingColors);
					break;
					
				case "panning":
					option.Set(Saving.data.settingPanning);
					break;
			}
		}
	}
	
	/// <summary>
	/// Copies each option's current value back into the saved settings by name, then refreshes the
	/// jukebox volume, writes the save and applies the settings, in that order.
	/// </summary>
	private void OnClose()
	{
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "resolution":
					Saving.data.settingResolution = option.Get();
					break;
				
				case "display":
					Saving.data.settingDisplay = option.Get();
					break;
					
				case "thumbnails":
					Saving.data.settingThumbnails = option.Get();
					break;
				
				case "music":
					Saving.data.settingMusic = option.Get();
					break;
					
				case "sound":
					Saving.data.settingSound = option.Get();
					break;
					
				case "penalties":
					Saving.data.settingPenalties = option.Get();
					break;
				
				case "penaltiesNumber":
					Saving.data.settingPenaltiesNumber = option.Get();
					break;
					
				case "hint":
					Saving.data.settingHint = option.Get();
					break;
					
				case "displayTime":
					Saving.data.settingDisplayTime = option.Get();
					break;
					
				case "fade":
					Saving.data.settingFadeNumbers = option.Get();
					break;
					
				case "draw":
					Saving.data.settingDrawingMode = option.Get();
					break;
					
				case "color":
					Saving.data.settingColors = option.Get();
					break;
					
				case "panning":
					Saving.data.settingPanning = option.Get();
					break;
			}
		}
		
		Jukebox.instance.UpdateVolume();
		Saving.Save();
		Saving.Apply();
	}
	
	/// <summary>
	/// Adds one label per entry of Saving.resolutions in the form "width x height (rate)", such as
	/// "1280 x 720 (60Hz)". The first entry shows "auto" in place of its rate.
	/// </summary>
	private void GetResolutions(PanelOption _option)
	{
		int i = 0;
		
		foreach(Resolution res in Saving.resolutions)
		{
			string refreshRate = string.Format("{0}Hz", res.refreshRate);
			
			if(i == 0)
			{
				refreshRate = "auto";
			}
			
			_option.options.Add(string.Format("{0} x {1} ({2})", res.width, res.height, refreshRate));
			i++;
		}
	}

	/// <summary>
	/// Each frame, the penalty and color blocks are shown only while the penalties option sits at
	/// index 1, so they follow the choice before it is saved.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonCloseSave();
		}
		
		foreach(PanelOption option in options)
		{
			if(option.name == "penalties")
			{
				blockPenalties.SetActive(option.index == 1);
				blockColor.SetActive(option.index == 1);
			}
		}
	}
	
	/// <summary>
	/// Escape also goes through here. ButtonClose alone hides the dialog without copying option
	/// values into the save.
	/// </summary>
	public void ButtonCloseSave()
	{
		OnClose();
		ButtonClose();
	}
	
	public void ButtonClose()
	{
		Dialog.Hide("options");
	}
	
	/// <summary>
	/// Fixed codes are checked first, then pack passwords, and a pack match replaces the message.
	/// Only the first pack with this password that is not yet unlocked is added. A password of an
	/// already unlocked pack counts as incorrect unless a fixed code also matched.
	/// </summary>
	public void ButtonCheck()
	{
		bool success = false;		
		string message = "";
		
		// Empty input returns without a message and leaves the field untouched.
		if(codeInput.text == "")
			return;
		
		switch(codeInput.text)
		{
			case "rosebud":
				message = "Don't spend it all at once";
				success = true;
				CheatCredits();
				break;
				
			case "moarpuzzlespls":
				message = "All puzzle packs have been unlocked";
				success = true;
				CheatPuzzles();
				break;
				
			case "fashionlookitup":
				message = "All styles have been unlocked";
				success = true;
				CheatStyles();
				break;
		}
		
		foreach(PuzzlePack pack in Data.availablePacks)
		{
			if(pack.password == codeInput.text && !Saving.data.unlockedPacks.Contains(pack.name))
			{
				Saving.data.unlockedPacks.Add(pack.name);
				
				message = string.Format("Unlocked puzzle pack: {0}", pack.title);
				success = true;
				
				// Reloads the collection after the unlocked list changed, then saves.
				Data.LoadCollection();
				Saving.Save();
				break;
			}
		}
		
		
		if(success)
			Dialog.ShowMessage(message, "#767684");
		else
			Dialog.ShowMessage("The entered code is incorrect", "#767684");
		
		// The field is cleared after every non-empty attempt, right or wrong.
		Reset();
	}
	
	private void Reset()
	{
		codeInput.text = "";
	}
	
	public void ButtonWebsite()
	{
		Application.OpenURL("https://puzzle-game.example");
	}
	
	public void ButtonTwitter()
	{
		Application.OpenURL("https://twitter.com/example_studio");
	}
	
	private void CheatCredits()
	{
		// Adds 1000 credits, then refreshes a Statistics component if one exists in the scene.
		Saving.data.credits += 1000;
		Statistics statistics = FindObjectOfType<Statistics>();
		
		if(statistics != null)
		{
			statistics.UpdateStatistics();
		}
		
		Saving.Save();
	}
	
	private void CheatPuzzles()
	{
		foreach(PuzzlePack pack in Data.availablePacks)
		{
			// Only packs marked locked and not already in the list are added, so no duplicate
			// names are written.
			if(pack.locked && !Saving.data.unlockedPacks.Contains(pack.name))
			{
				Saving.data.unlockedPacks.Add(pack.name);
			}
		}
		
		Saving.Save();
	}
	
	private void CheatStyles()
	{
		foreach(string style in Data.customization.lockedStyles)
		{
			Saving.data.unlockedStyles.Add(style);
		}
		
		Saving.Save();
	}
}
