/*
 * Lets the player choose grid, tile, mark, background and pattern styles and buy random unlocks.
 * Options are filled from Data by GameObject name when the dialog is enabled and refilled after
 * each unlock. On closing, each choice is saved with its type as a folder prefix and then applied.
 * The gashapon spends 100 credits to move one random style from the locked list to the unlocked
 * list and marks its tab as new.
 */
using UnityEngine;
using UnityEngine.UI;
using Pixelplacement;

public class DialogStyle : MonoBehaviour
{
	[Header("Container")]
	public Transform optionsContainer;
	
	[Header("Tabs")]
	public GameObject newPuzzleTab;
	public GameObject newBackgroundTab;
	
	[Header("Gashapon")]
	public Button gashaponButton;
	public Transform gashapon;
	public Transform gashaponHandle;
	
	[Header("New")]
	public GameObject newGrid;
	public GameObject newTile;
	public GameObject newMark;
	
	public GameObject newBackground;
	public GameObject newPattern;
	
	/// <summary>
	/// Rebuilt by UpdateOptions, which runs on enable and after every gashapon spin.
	/// </summary>
	private PanelOption[] options;
	
	private void OnEnable()
	{
		UpdateOptions();
		CheckGashaponAvailable();
		
		newPuzzleTab.SetActive(false);
		newBackgroundTab.SetActive(false);
	}
	
	private void OnClose()
	{
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "grid":
					// Stored as "Grid/name", the same prefixed form the preview callbacks look up.
					Saving.data.customizationGrid = string.Format("Grid/{0}", option.GetString());
					break;
				
				case "tile":
					Saving.data.customizationTile = string.Format("Tile/{0}", option.GetString());
					break;
					
				case "mark":
					Saving.data.customizationMark = string.Format("Mark/{0}", option.GetString());
					break;
				
				case "background":
					Saving.data.customizationBackground = string.Format("Background/{0}", option.GetString());
					break;
					
				case "pattern":
					Saving.data.customizationPattern = string.Format("Pattern/{0}", option.GetString());
					break;
			}
		}
		
		Saving.Save();
		Saving.Apply();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonClose();
		}
	}
	
	public void UpdateOptions()
	{
		// Inactive children are included so options on a hidden tab are filled too.
		options = optionsContainer.GetComponentsInChildren<PanelOption>(true);
		
		foreach(PanelOption option in options)
		{
			switch(option.name)
			{
				case "grid":
					option.options = Data.GetCustomizations(Type.Grid);
					option.Set(Saving.data.customizationGrid);
					break;
					
				case "tile":
					option.options = Data.GetCustomizations(Type.Tile);
					option.Set(Saving.data.customizationTile);
					break;
					
				case "mark":
					option.options = Data.GetCustomizations(Type.Mark);
					option.Set(Saving.data.customizationMark);
					break;
				
				case "background":
					option.options = Data.GetCustomizations(Type.Background);
					option.Set(Saving.data.customizationBackground);
					break;
					
				case "pattern":
					option.options = Data.GetCustomizations(Type.Pattern);
					option.Set(Saving.data.customizationPattern);
					break;
			}
		}
	}
	
	public void GridChangeOption(PanelOption _option)
	{
		_option.SetPreview(Data.GetCustomization(string.Format("Grid/{0}", _option.GetString())));
	}
	
	public void TileChangeOption(PanelOption _option)
	{
		_option.SetPreview(Data.GetCustomization(string.Format("Tile/{0}", _option.GetString())));
	}
	
	public void MarkChangeOption(PanelOption _option)
	{
		_option.SetPreview(Data.GetCustomization(string.Format("Mark/{0}", _option.GetString())));
	}
	
	/// <summary>
	/// Background and pattern changes go straight to the scene's Background instead of a preview on
	/// the option.
	/// </summary>
	public void BackgroundChangeOption(PanelOption _option)
	{
		string name = _option.GetString();
		
		FindObjectOfType<Background>().UpdateBackground(name);
	}
	
	public void PatternChangeOption(PanelOption _option)
	{
		string name = _option.GetString();
		
		FindObjectOfType<Background>().UpdatePattern(name);
	}
	
	/// <summary>
	/// The button stays disabled until ButtonGashaponComplete rechecks it 0.8 s later, while the
	/// tweens are still running, so a spin in progress cannot be clicked again.
	/// </summary>
	public void ButtonGashapon()
	{
		gashaponButton.interactable = false;
		Audio.Play("Audio/gashapon", 1, 0.35f);
		Tween.LocalScale(gashapon, new Vector3(0.6f, 0.4f, 0.6f), Vector3.one/2, 0.75f, 0f, Tween.EaseSpring);
		Tween.LocalRotation(gashaponHandle, new Vector3(0, 0, 0), new Vector3(0, 0, 180), 1f, 0f, Tween.EaseOutStrong);
		
		// The unlock runs before the achievement check so the new style is counted.
		UnlockRandomStyle();
		SteamAchievement();
		
		// For example, 250 credits become 150. The button was only enabled with at least 100
		// credits.
		Saving.data.credits -= 100;
		FindObjectOfType<Statistics>().UpdateStatistics();
		Saving.Save();
		// Refills the option lists so the new style can be picked at once.
		UpdateOptions();
		
		Invoke("ButtonGashaponComplete", 0.8f);
	}
	
	/// <summary>
	/// Entries have the form "Type/name", and the text before the first slash picks which tab and
	/// marker to show. Integer Random.Range excludes Count, so the index is valid whenever the list
	/// is not empty.
	/// </summary>
	private void UnlockRandomStyle()
	{
		int random = Random.Range(0, Data.customization.lockedStyles.Count);
		string input = Data.customization.lockedStyles[random];
		string[] typeStyle = input.Split('/');
		string type = typeStyle[0];
		
		if(type == "Grid" || type == "Tile" || type == "Mark")
		{
			Tween.LocalScale(newPuzzleTab.transform, Vector3.one/1.5f, Vector3.one, 0.25f, 0f, Tween.EaseOutStrong);
			newPuzzleTab.SetActive(true);
			
			switch(type)
			{
				case "Grid":
					newGrid.SetActive(true);
					break;
					
				case "Tile":
					newTile.SetActive(true);
					break;
					
				case "Mark":
					newMark.SetActive(true);
					break;
			}
		}
		
		if(type == "Background" || type == "Pattern")
		{
			Tween.LocalScale(newBackgroundTab.transform, Vector3.one/1.5f, Vector3.one, 0.25f, 0f, Tween.EaseOutStrong);
			newBackgroundTab.SetActive(true);
			
			switch(type)
			{
				case "Background":
					newBackground.SetActive(true);
					break;
					
				case "Pattern":
					newPattern.SetActive(true);
					break;
			}
		}
		
		// Removing the entry from lockedStyles keeps later draws from picking it again.
		Saving.data.unlockedStyles.Add(input);
		Data.customization.lockedStyles.Remove(input);
	}
	
	private void SteamAchievement()
	{
		if(Saving.data.unlockedStyles.Count >= 10)
		{
			Steam.Achievement("STYLES_COLLECT");
		}
	}
	
	public void ButtonGashaponComplete()
	{
		CheckGashaponAvailable();
	}
	
	/// <summary>
	/// Enabled only with at least one locked style and 100 or more credits, which keeps
	/// UnlockRandomStyle from drawing from an empty list.
	/// </summary>
	public void CheckGashaponAvailable()
	{
		gashaponButton.interactable = false;
		
		if(Data.customization.lockedStyles.Count > 0 && Saving.data.credits >= 100)
		{
			gashaponButton.interactable = true;
		}
	}
	
	/// <summary>
	/// Hides every new marker; the tabs themselves are hidden on enable.
	/// </summary>
	public void ButtonReset()
	{
		newGrid.SetActive(false);
		newTile.SetActive(false);
		newMark.SetActive(false);
		
		newBackground.SetActive(false);
		newPattern.SetActive(false);
	}
	
	public void ButtonClose()
	{
		OnClose();
		Dialog.Hide("style");
	}
}
