/*
 * Handles the level-complete dialog buttons. Both reset the time scale, since gameplay freezes it,
 * before loading another scene.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void NextButtonClicked(){
		
		Time.timeScale = 1.0f;

		// Moves to the next level and replays the same scene for it. Example: finishing level 20
		// stores 21 and returns to the main menu.
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
		currentLevel +=1;
		PlayerPrefs.SetInt("CurrentLevel",currentLevel);
		
		if(currentLevel <=20)
		Application.LoadLevel(Application.loadedLevel);
		else
			Application.LoadLevel("MainMenu");
	}

	public void HomeButtonClicked(){
		
		Time.timeScale = 1.0f;
		Application.LoadLevel ("MainMenu");
	}
}
