using UnityEngine;

public class splash : MonoBehaviour {

	void Start () {
		AddsCalling.SplasAds();
		// The string must match the method name New.
		Invoke ("New", 3.5f );
	}
	void New()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}
}
