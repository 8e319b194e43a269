using UnityEngine;

public class splash : MonoBehaviour {

	void Start () {
		AddsCalling.SplasAds();
		// The string must match the method name LoadMainMenu.
		Invoke ("LoadMainMenu", 3.5f );
	}
	void LoadMainMenu()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}
}
