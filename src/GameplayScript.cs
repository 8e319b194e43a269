/*
 * Runs a timed level. It spawns the environment prefab from Resources, keeps the on-screen
 * controls hidden until ShowGameButtons starts the round, and counts LevelTime down to a fail. The
 * static isGameStarted and isGameComplete flags are shared game state, and the timer also stops
 * while PauseMenuScript.isGamePaused is set. ShowGameComplete records progress and pays a reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;
	public static bool isGameStarted;
	public static bool isGameComplete;

	public Text TimeText;

	public float LevelTime;

	float currentTime;

	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;

	void Awake(){
		Instantiate(Resources.Load("ForkLifterEnviroment", typeof(GameObject)));
	}
	// Use this for initialization
	void Start () {
		isGameStarted = false;
		isGameComplete = false;

		HideGameButtons ();

		currentTime = LevelTime;
	}

	public void HideGameButtons(){
		for (int i = 0; i < GameButtons.Length; ++i) {
			GameButtons[i].SetActive(false);
		}
	}

	public void ShowGameButtons(){
		isGameStarted = true;
		for (int i = 0; i < GameButtons.Length; ++i) {
			GameButtons[i].SetActive(true);
		}

		// Control scheme 1 hides button 2, scheme 2 hides buttons 0 and 1, and scheme 3 hides all
		// three, so GameButtons needs at least three entries.
		int currentControl = PlayerPrefs.GetInt("Controls",1);

		if(currentControl == 1){
			GameButtons[2].SetActive(false);
		}else if(currentControl == 2){
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
		}
		else if(currentControl == 3){
			GameButtons[1].SetActive(false);
			GameButtons[0].SetActive(false);
			GameButtons[2].SetActive(false);
		}
	}
	// Update is called once per frame
	void Update () {

		if (isGameStarted && currentTime >0 && !PauseMenuScript.isGamePaused) {
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds(currentTime);
		}
		else if (isGameStarted && !isGameComplete && currentTime <=0 && !PauseMenuScript.isGamePaused) {
			 
			ShowGameOver();
		}
	}

	public void ShowGameOver(){
		AdMediator.showInterstitial ();
		GameObject.Find ("LevelFailSound").GetComponent<AudioSource> ().Play ();
		isGameComplete = true;

		HideGameButtons ();

		GameFailDialog.SetActive (true);

		// Slows the game almost to a stop instead of freezing it.
		Time.timeScale = 0.01f;
		print ("GameOver");
	}

	public void ShowGameComplete(){
		AdMediator.showInterstitial ();

		GameObject.Find ("LevelCompleteSound").GetComponent<AudioSource> ().Play ();

		int totalLevels = PlayerPrefs.GetInt ("totalLevels",1);
		int currentlevel = PlayerPrefs.GetInt("CurrentLevel",1);

		// Unlocks a level only when the highest unlocked one is beaten. Example: totalLevels 3 and
		// level 3 gives 4; replaying level 2 changes nothing.
		if(currentlevel == totalLevels){
			totalLevels +=1;
			PlayerPrefs.SetInt("totalLevels",totalLevels);
		}

		isGameComplete = true;

		HideGameButtons ();

		GameCompleteDialog.SetActive (true);

		Time.timeScale = 0.0f;

		AddCash (1000);
		 
	}

	void AddCash(int cashWin){
		int usercash = PlayerPrefs.GetInt ("UserCash");
		usercash += cashWin;
		PlayerPrefs.SetInt ("UserCash", usercash);
	}

	string ToMinuteSeconds(float time)
	{
		// Truncates to whole seconds and pads them. Example: 65.9 gives "1 : 05".
		int intTime = (int)time;
		int minutes = intTime / 60;
		int seconds = intTime % 60;

		if (seconds < 10) {
			return minutes + " : 0" + seconds;
		} else {
			return minutes + " : " + seconds ;
		}

	}
}
