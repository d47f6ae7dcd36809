/*
 * Runs the preferences screen. It shows the saved language and difficulty as ticked toggles,
 * switches between the language and difficulty toggle groups, saves choices through glob, and
 * relabels the screen when the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class preferencecontrol : MonoBehaviour {

	public Toggle[] mastoggleflag;
	public Toggle[] mastoggledifficult;
	public Text[] interfacetext;

	void Start () {
		// Toggle arrays are indexed by the same numbers glob stores, so their order must match
		// those indices.
		mastoggleflag[glob.i.language].isOn = true;
		mastoggledifficult[glob.i.difficulty].isOn = true;
		setpreferenceinterfacenewlanguage ();
	}
	public void setpreferenceinterfacenewlanguage(){
		// Languages 0 and 1 both use the Russian labels. Any higher index uses English.
		if (glob.i.language > 1) {
			interfacetext[0].text="Difficulty";
			interfacetext[1].text="Languages";
			interfacetext[2].text="Easy";
			interfacetext[3].text="Normal";
			interfacetext[4].text="Hard";
			interfacetext[5].text="Very\nHard";
		}else{
			interfacetext[0].text="Сложность";
			interfacetext[1].text="Языки";
			interfacetext[2].text="Легко";
			interfacetext[3].text="Средне";
			interfacetext[4].text="Сложно";
			interfacetext[5].text="Очень\nСложно";
		}
	}

	public void difficultbutton(){
		// Only one group is visible at a time. This shows the difficulty toggles and hides the
		// flags.
		for (int i = 0; i < mastoggleflag.Length; i++) {
			mastoggleflag[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < mastoggledifficult.Length; i++) {
			mastoggledifficult[i].gameObject.SetActive(true);
		}
	}
	public void languagebutton(){
		for (int i = 0; i < mastoggleflag.Length; i++) {
			mastoggleflag[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < mastoggledifficult.Length; i++) {
			mastoggledifficult[i].gameObject.SetActive(false);
		}
	}
	public void flagbutton(int a){
		glob.i.SetLanguage (a);
		// The labels are refreshed at once so the new language appears without reloading the
		// scene.
		setpreferenceinterfacenewlanguage ();
	}
	public void setdifficultbutton(int a){
		glob.i.SetDifficulty (a);
	}
	public void backbutton(){
		Application.LoadLevel ("Menu");
	}

	public void StartGame(){
		glob.i.multiplayer = false;
		Application.LoadLevel ("Main");
	}
	void Update () {
		// The Escape or Android back key returns to the menu instead of quitting.
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			backbutton(); 
		} 
	}
}
