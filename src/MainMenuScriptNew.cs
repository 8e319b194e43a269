/*
 * Runs the main menu. Start resets time speed and the dialogs, and may open the rate dialog. Each
 * dialog hides the MainMenuButtons panel while it is open, and its close buttons show the panel
 * again. Escape and the quit button both open the exit dialog. Play and free mode store
 * ModeSelection in PlayerPrefs before loading their scene.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainMenuScriptNew : MonoBehaviour {
	public GameObject MainMenuButtons;
	public GameObject ads;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;

	void Start()
	{
		Time.timeScale = 1;
		RateUsDialog.SetActive (false);
		ExitDialog.SetActive (false);
		MainMenuButtons.SetActive (true);
		
		// The counter starts at 1 and goes up on every Start. It is checked before the increment,
		// so an unrated player sees the dialog on launches 3, 6, 9 and so on. For example, the
		// stored 3 shows the dialog and saves 4.
		int showRateValue = PlayerPrefs.GetInt("ShowRateDialog", 1);
		int ratedValue = PlayerPrefs.GetInt("AlreadyRated");
		if(ratedValue == 0)
		{
			if(showRateValue % 3 == 0)
			{
				ShowRateDialog();
			}
		}
		showRateValue++;
		PlayerPrefs.SetInt("ShowRateDialog", showRateValue);
	}
	
	public void FreeModeButtonClicked()
	{
		PlayerPrefs.SetInt("ModeSelection", 0);
		Application.LoadLevel("Evnironment Selection");
	}
	
	public void PlayButtonClicked() 
	{
		// The first play turns on the ads object and sets ACU to 1. Every later play calls the
		// interstitial instead.
		if(PlayerPrefs.GetInt("ACU") == 0)
		{
			ads.SetActive(true);
			PlayerPrefs.SetInt("ACU", 1);
		}
		else
		{
			AdMediator.showInterstitial();
		}
		
		PlayerPrefs.SetInt("ModeSelection", 1);
		Application.LoadLevel ("LevelSelection");
	}
	
	void Update()
	{	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ShowExitDialog();
		}
	}
	
	public void ShowRateDialog()
	{
		RateUsDialog.SetActive(true);
		MainMenuButtons.SetActive(false);
	}
	
	public void LikeButtonClicked()
	{
		PlayerPrefs.SetInt("AlreadyRated", 1);
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.forklift.simulator");
	}
	
	public void LaterButtonClicked()
	{
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	}
	
	public void ShowExitDialog()
	{
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
	}
	
	public void YesButtonClicked()
	{
		Application.Quit();
	}
	public void NoButtonClicked()
	{
		MainMenuButtons.SetActive(true);
		ExitDialog.SetActive(false);
	}
	
	public void QuitButtonClicked()
	{
		ShowExitDialog();
	}
	
	public void MoreAppsButtonClicked()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
}
