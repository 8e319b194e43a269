/*
 * Runs the bus showroom, where the four bus objects are shown one at a time and the player cycles
 * through them, buys them and picks one to drive. currentBus (1 to 4) tracks the shown bus. Each
 * arrow click swaps the visible object and calls BusStatus, which reads the "Bus{n}Status"
 * PlayerPrefs flag to show or hide the lock, buy button and price. Buying goes from
 * BuyButtonClicked to a dialog whose Yes handler stores ownership and takes the price from
 * "UserCash". SelectButtonClicked saves "SelectedBus" and loads the play scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class BusSelectionScriptNew : MonoBehaviour {

	public Text cashText;

	public GameObject BuyButton;
	public GameObject Locked;
	/// <summary>
	/// Indexed by bus number minus 2, so element 0 is bus 2's price and bus 4 needs element 2; bus
	/// 1 has no entry.
	/// </summary>
	public int[] busPrices;
	bool isFork2Unlock;

	public Text BusPriceText;

	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;

	public GameObject leftButton;
	public GameObject rightButton;

	public GameObject Bus1;
	public GameObject Bus2;
	public GameObject Bus3;
	public GameObject Bus4;

	public GameObject Lifter1;
	public GameObject Lifter2;

	int currentBus;
	void Start () {
		isFork2Unlock = false;

		Time.timeScale = 1.0f;

		currentBus = 1;

		Bus1.SetActive (true);

		cashText.text = " " + PlayerPrefs.GetInt ("UserCash");
	}
	
	// Update is called once per frame
	void Update () {
		// Spins both lifters about Y at 60 degrees per second, independent of frame rate.
		Lifter1.transform.Rotate (new Vector3 (0, Time.deltaTime * 60, 0));
		Lifter2.transform.Rotate (new Vector3 (0, Time.deltaTime * 60, 0));

	}

	public void rightButtonClicked(){
		 
		// Picks the new bus from the old currentBus value before the index changes below, stepping
		// backwards with wraparound: 1 shows 4, 2 shows 1.
		if (currentBus == 1) {
			HideAllBuses();
			Bus4.SetActive(true);
		} else if (currentBus == 2) {
			HideAllBuses();
			Bus1.SetActive(true);
		} else if (currentBus == 3) {
			HideAllBuses();
			Bus2.SetActive(true);
		} else if (currentBus == 4) {
			HideAllBuses();
			Bus3.SetActive(true);
		}

		// Keeps the index in line with the bus just shown, wrapping 1 to 4.
		if (currentBus == 1) {
			currentBus = 4;
		} else {
			currentBus--;
		}

		BusStatus (currentBus);

	}
	
	void HideAllBuses(){
		Bus1.SetActive (false);
		Bus2.SetActive (false);
		Bus3.SetActive (false);
		Bus4.SetActive (false);
	}
	public void LeftButtonClicked(){
 
		// Steps forwards with wraparound: 4 shows 1, 3 shows 4. The index update below must match
		// this mapping.
		if (currentBus == 1) {
			HideAllBuses();
			Bus2.SetActive(true);
		} else if (currentBus == 2) {
			HideAllBuses();
			Bus3.SetActive(true);
		} else if (currentBus == 3) {
			HideAllBuses();
			Bus4.SetActive(true);
		} else if (currentBus == 4) {
			HideAllBuses();
			Bus1.SetActive(true);
		}

		if (currentBus == 4) {
			currentBus = 1;
		} else {
			currentBus++;
		}

		BusStatus (currentBus);
	}

	/// <summary>
	/// Bus 1 is always owned and shows no lock or price. For other buses, status 0 means locked and
	/// 1 means owned; any other stored value leaves the controls as they were. Example: bus 3
	/// locked shows "Xp " + busPrices[1].
	/// </summary>
	void BusStatus(int busNumber){
		 

		if (busNumber != 1) {

			int currentBusStatus = PlayerPrefs.GetInt ("Bus" + (busNumber) + "Status");
			 
			if (currentBusStatus == 0) {
				Locked.SetActive (true);
				BuyButton.SetActive (true);

				isFork2Unlock = false;

				BusPriceText.text = "Xp " + busPrices[busNumber-2];
			} else if (currentBusStatus == 1) {
				Locked.SetActive (false);
				BuyButton.SetActive (false);

				isFork2Unlock = true;

				BusPriceText.text = string.Empty;
			}
		} else if (busNumber == 1) {
			Locked.SetActive (false);
			BuyButton.SetActive (false);

			BusPriceText.text = string.Empty;

		}
	}

	public void BuyButtonClicked(){

		// Only reached for buses other than 1, through the buy button or SelectButtonClicked, so
		// the price index is at least 0. Both branches hide navigation so the player has to close
		// the dialog first.
		int userCash = PlayerPrefs.GetInt ("UserCash");

		if (userCash >= busPrices[currentBus-2]) {
			BuyDialog.SetActive(true);
			HideLockedButtons();
		} else {
			NotEnoughCashDialog.SetActive(true);
			HideLockedButtons();
		}
	}

	void HideLockedButtons(){
		BuyButton.SetActive (false);
		Locked.SetActive (false);
		leftButton.SetActive (false);
		rightButton.SetActive (false);
	}

	/// <summary>
	/// Restores the locked-bus controls, which is right for the cancel handlers because they only
	/// follow a purchase attempt on a locked bus.
	/// </summary>
	void ShowLockedButtons(){
		BuyButton.SetActive (true);
		Locked.SetActive (true);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
	}

	public void OkButtonNotEnoughCash(){
		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
	}

	public void NoButtonClickedBuyDialog(){
		BuyDialog.SetActive (false);
		ShowLockedButtons ();
	}

	/// <summary>
	/// The buy button and lock stay hidden because the bus is now owned. Example: cash 5000, price
	/// 3000 leaves 2000 stored and shown.
	/// </summary>
	public void YesButtonClickedBuyDialog(){
		BuyDialog.SetActive (false);

		leftButton.SetActive (true);
		rightButton.SetActive (true);

		PlayerPrefs.SetInt ("Bus" + (currentBus) + "Status" ,1);
		 
		int userCash = PlayerPrefs.GetInt ("UserCash");
		userCash = userCash - busPrices[currentBus-2];
		PlayerPrefs.SetInt ("UserCash",userCash);

		cashText.text = userCash + "";
	}

	public void nextButtonClicked(){
		 
	}

	public void BackButtonClicked(){

		// Shows the loading overlay before the scene load starts.
		GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
		Application.LoadLevel ("LevelSelection");
	}

	public void SelectButtonClicked(){

		isFork2Unlock = true;

		int currentBusStatus = PlayerPrefs.GetInt ("Bus" + (currentBus) + "Status");
			 
		// Bus 1 can be selected without a status flag. A ModeSelection of 0 loads free mode;
		// otherwise the saved level is loaded, defaulting to "Level1".
		if (currentBusStatus == 1 || currentBus == 1) {
	
			PlayerPrefs.SetInt ("SelectedBus", currentBus);
			int ModeSelection = PlayerPrefs.GetInt ("ModeSelection");
			GameObject.Find ("Loading").GetComponent<Image> ().enabled = true;
			if (ModeSelection == 0) {
				Application.LoadLevel ("FreeMode");
			} else {
				int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
				Application.LoadLevel ("Level"+ currentLevel);
			}
		} else {
			BuyButtonClicked ();
		}
	}

	public void VideoButtonClicked(){
		// Adds a fixed 500 to the stored cash and refreshes the display.
		int userCash = PlayerPrefs.GetInt ("UserCash");
		userCash = userCash+500;
		PlayerPrefs.SetInt ("UserCash",userCash);
		
		cashText.text = userCash + "";
	}
}
