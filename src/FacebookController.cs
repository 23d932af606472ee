using UnityEngine;
using Facebook;

/// <summary>
/// Shares the best score on Facebook, logging in first when needed.
/// </summary>
public class FacebookController : MonoBehaviour {

	public static FacebookController instance;

	void Awake () {
		instance = this;
	}

	public void ConnectFB(){
		if (FB.IsLoggedIn) {
			PostBestScore ();
			return;
		}
		FB.Login ("publish_actions", (bool success) => {
			if (success) {
				PostBestScore ();
			} else {
				GameManager.Instance.AfficheCheckConnection ();
			}
		});
	}

	void PostBestScore(){
		FB.Feed ("Best Score : " + PlayerPrefs.GetInt ("bestScore", 0));
	}
}
