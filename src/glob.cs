/*
 * Holds global game state in a singleton that survives scene loads. This state covers saved
 * progress per language and difficulty, settings, help count and ad pacing. Awake loads values
 * from PlayerPrefs. Start activates Play Games and loads the Menu scene once sign-in finishes, and
 * Update steps the banner counter.
 */
using UnityEngine;
using GooglePlayGames;
using GameAnalyticsSDK;
using System;

public class glob : MonoBehaviour {

	public bool multiplayer;
	public int difficulty;
	public int language;
	public int helps;
	/// <summary>
	/// Levels finished, indexed as [language, difficulty], 4 by 4, and saved under keys like
	/// "Level21" for language 2, difficulty 1.
	/// </summary>
	public int[,] level;
	int bigbanner;
	/// <summary>
	/// Counter for showing and hiding the banner. Values 1 to 5 show it and -5 to -1 hide it, one
	/// call per frame, until the counter reaches 0.
	/// </summary>
	public int banner;

	private static glob _instance;

	public static glob i{
		get{ return _instance; }
	}

	void Awake(){
		// The most recent Awake becomes the instance.
		_instance = this;
		DontDestroyOnLoad (gameObject);
		level = new int[4, 4];
		for(int i=0;i<4;i++){
			for(int j=0;j<4;j++){
		level[i,j]=PlayerPrefs.GetInt ("Level"+i+j, 0);
			}
		}
		language=PlayerPrefs.GetInt ("Language", getintlanguage());
		difficulty=PlayerPrefs.GetInt ("Difficulty", 1);
		helps=PlayerPrefs.GetInt ("helpscounter", 30);
	}

	void Start () {
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate ();
		ChartboostSDK.CBExternal.cacheInterstitial (ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.didCacheInterstitial += OnCache;
		Social.localUser.Authenticate( ( bool success ) =>
			{
				// Menu loads whether or not sign-in succeeded.
				Application.LoadLevel("Menu");
			});
	}
	private void OnCache(ChartboostSDK.CBLocation loc) {
		Debug.Log("OnCache CB: " + loc);
	}
	void Update () {
		if (banner<=5&&banner>0) {
			AdmobVNTIS._showBanner();
			banner--;
		}
		if (banner>=-5&&banner<0) {
			AdmobVNTIS._hideBanner();
			banner++;
		}
	}
	
	public void SetLanguage(int a){
		language = a;
		PlayerPrefs.SetInt ("Language", language);
	}
	public void SetDifficulty(int a){
		difficulty = a;
		PlayerPrefs.SetInt ("Difficulty", difficulty);
	}
	/// <summary>
	/// Matches the system language by enum name. Any language not listed falls back to 2, like
	/// English.
	/// </summary>
	int getintlanguage(){
		if (Application.systemLanguage.ToString () == "Russian") {
			return 0;
		}else if (Application.systemLanguage.ToString () == "Ukrainian") {
			return 1;
		}else if (Application.systemLanguage.ToString () == "English") {
			return 2;
		}else if (Application.systemLanguage.ToString () == "German") {
			return 3;
		}else{
			return 2;
		}
	}

	public int getlevel(){
		// Returns the next level, counted from 1. With 3 levels done it returns 4.
		return level [language, difficulty]+1;
	}
	public void savelevel(){
		level [language, difficulty]++;
		PlayerPrefs.SetInt ("Level"+language+difficulty, level[language, difficulty]);
	}
	public void savehelp(int a){
		helps += a;
		// The count is capped at 99, so 98 plus 3 gives 99.
		if (helps > 99) {
			helps = 99;
		}
		PlayerPrefs.SetInt ("helpscounter", helps);
	}
	public bool checkhelp(){
		// The key joins the year, the two-digit day and the two-digit month. It changes once per
		// calendar day, so true is returned on the first call of each day.
		string s=DateTime.Now.Year.ToString () + DateTime.Now.Day.ToString ("D2") + DateTime.Now.Month.ToString ("D2");
		if (s != PlayerPrefs.GetString("helpsdata", "")) {
			PlayerPrefs.SetString ("helpsdata", s);
			savehelp(3);
			return true;
		} else {
			return false;
		}
	}
	public void trybigbanner(){
		bigbanner++;
		// Only every fifth call shows an ad. The persisted flag switches between the two networks,
		// starting with AdMob by default.
		if (bigbanner % 5 == 0) {
			if(PlayerPrefs.GetInt ("banner", 1)==1){
				AdmobVNTIS_Interstitial._showInterstitial();
				PlayerPrefs.SetInt("banner",0);
			}else{
				ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
				PlayerPrefs.SetInt("banner",1);
			}
		}
	}
}
