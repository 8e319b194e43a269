/*
 * Runs the bus selection screen. Bus 1 always loads Level1, while bus 2 loads it only when its
 * locked overlay is hidden. Bus2Status and UserCash in PlayerPrefs hold the purchase and the
 * balance, and the cash label is rewritten after each change. The lock button hides the overlay
 * while the buy or not-enough-cash dialog is shown, and the cancel buttons of both dialogs bring
 * it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestBusScriptHandler : MonoBehaviour {

	public GameObject locked; 
	public GameObject BuyDialog;
	public Text cashText;
	public GameObject NotEnoughCashDialog;
	public GameObject videoButton;
	GameObject Bus2PriceText;
	int busPrice = 10000;

	void Awake() 
	{
	}

	void Start() 
	{
		cashText.text = " " + PlayerPrefs.GetInt("UserCash");
		if(PlayerPrefs.GetInt("Bus2Status") == 1)
		{
			locked.SetActive(false);
		}

		Bus2PriceText = GameObject.Find("BusPrice");
	}

	void Update()
	{
		if(PlayerPrefs.GetInt("Bus2Status") == 1)
		{
			// Bus2PriceText is found in Start, so Update depends on Start having run. Once the bus
			// is bought, Update hides the price every frame.
			Bus2PriceText.SetActive(false);
		}
	}

	public void fork1Clicked()
	{
		PlayerPrefs.SetInt("SelectedBus", 1);
		Application.LoadLevel("Level1");
	}

	public void fork2Clicked() 
	{
		if(locked.activeInHierarchy == false)
		{
			PlayerPrefs.SetInt("SelectedBus", 2);
			Application.LoadLevel("Level1");
		}
	}

	///////////////////////////////// lock / buy buttons ////////////////

	public void unLockedButtonClicked()
	{
		int cash = PlayerPrefs.GetInt("UserCash");
		// For example, 12000 cash is at least the 10000 price, so the buy dialog opens, and
		// confirming it leaves 2000.
		if(cash >= busPrice)
		{
			BuyDialog.SetActive(true);
			locked.SetActive(false);
		}
		else
		{
			NotEnoughCashDialog.SetActive(true);
			locked.SetActive(false);
		}
	}

	public void OkButtonNotEnoughCash()
	{
		NotEnoughCashDialog.SetActive(false);
		locked.SetActive(true);
	}

	public void NoButtonClickedBuyDialog()
	{
		BuyDialog.SetActive(false);
		locked.SetActive(true);
	}

	public void YesButtonClickedBuyDialog()
	{
		BuyDialog.SetActive(false);
		
		// Start and Update read this key.
		PlayerPrefs.SetInt("Bus2Status", 1);

		int cash = PlayerPrefs.GetInt("UserCash");
		cash -= busPrice;
		PlayerPrefs.SetInt("UserCash" , cash);
		
		cashText.text = cash + "";
				
		locked.SetActive(false);
	}

	public void VideoButtonClicked()
	{
		int cash = PlayerPrefs.GetInt("UserCash");
		// Adds 500 to the stored balance and updates the label right away.
		cash = cash + 500;

		PlayerPrefs.SetInt("UserCash" , cash);
		cashText.text = cash + "";
	}

	public void BackButtonClicked()
	{
		Application.LoadLevel("LevelSelection");
	}
	
}
