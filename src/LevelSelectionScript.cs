/*
 * Builds the level grid from the "totalLevels" unlock count and starts the chosen level by way of
 * bus selection. locks must hold at least 20 entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;

	public GameObject upButton;
	public GameObject downButton;

	public GameObject Page1;
	public GameObject page2;

	// Use this for initialization
	void Start () {

		Time.timeScale = 1.0f;
		int totalLevels = PlayerPrefs.GetInt ("totalLevels",1);

		for (int i = 0; i < 20; ++i) {
			locks[i].SetActive(true);
		}

		// Unlocks the first totalLevels entries, capped at 20. Example: 3 clears locks 0 to 2.
		for (int i = 0; i < totalLevels && i < 20; ++i) {
			locks[i].SetActive(false);
		}
	}

	public void LevelButtonClicked(int level){
		 

		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();

		// The button index is zero-based while levels are stored from 1.
		PlayerPrefs.SetInt ("CurrentLevel", level+1);
		GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
		Application.LoadLevel ("BusSelection");
	}

	// Update is called once per frame
	void Update () {

	}

	public void BackButtonClicked(){

		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();

		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// The two pages are toggled together with their arrows, so only one page is visible at a time.
	/// </summary>
	public void UpButtonClicked(){
		upButton.SetActive (false);
		Page1.SetActive (false);
		downButton.SetActive (true);
		page2.SetActive (true);
	}

	public void DownButtonClicked(){
		upButton.SetActive (true);
		Page1.SetActive (true);
		downButton.SetActive (false);
		page2.SetActive (false);
	}
}
