using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Escape is the Android back key.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// The app quits only when the ad SDK reports it did not take the back press.
			if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}
	
	private void exit()
	{
		Application.Quit();
	}
}
