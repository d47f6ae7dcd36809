/*
 * Runs the main menu. On start it hides the banner ad, chooses the logo and flag for the saved
 * language, and shows the help panel once per day. Its public methods are button handlers that
 * load scenes or open platform UIs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControll : MonoBehaviour {
	public Text text;
	public Sprite[] logosprites, flagsprites;
	public GameObject logo;
	public GameObject flag;
	public GameObject helppanel;

	void Start () {
		// Negative values make glob's Update hide the banner. It calls hide each frame while
		// counting -5 up to 0, so five frames in all.
		glob.i.banner = -5;
		// Languages 0 and 1 share the same logo sprite. Every other language uses sprite 0.
		if (glob.i.language < 2) {
			logo.GetComponent<SpriteRenderer> ().sprite = logosprites [1];
		} else {
			logo.GetComponent<SpriteRenderer> ().sprite = logosprites [0];
		}
		flag.GetComponent<SpriteRenderer> ().sprite = flagsprites [glob.i.language];
		// checkhelp already grants 3 helps on the first call of a day. This adds 3 more, so the
		// player gets 6 per day.
		if (glob.i.checkhelp ()) {
			helppanel.SetActive (true);
			glob.i.savehelp(3);
		}
	}

	public void OK(){
		helppanel.SetActive (false);
	}
	public void StartGame(){
		glob.i.multiplayer = false;
		Application.LoadLevel ("Main");
	}
	public void StartMultiplayer(){
		Social.localUser.Authenticate( ( bool success ) =>
			{
				// The scene loads only if sign-in succeeded. Otherwise the player stays on the
				// menu.
				if( Social.localUser.authenticated )
				{
					glob.i.multiplayer = true;
					Application.LoadLevel ("Main");
				}
			});
	}
	public void StartPreference(){
		Application.LoadLevel ("preference");
	}
	public void Achievement(){		
		Social.ShowAchievementsUI ();
	}
	public void Leaderboard(){		
		Social.ShowLeaderboardUI ();
	}

	public void chartboost(){
		ChartboostSDK.Chartboost.showMoreApps (ChartboostSDK.CBLocation.Default);
	}

	public void facebook(){
		Application.OpenURL ("https://www.facebook.com/sample.studio");
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			Application.Quit(); 
		} 
	}
}
