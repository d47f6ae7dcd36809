/*
 * Shows one letter block and switches its sprite between a neutral colour and a highlight colour
 * given by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class blockcontroll : MonoBehaviour {

  public Text blocktext;
	public string letter;
	public SpriteRenderer blocksprite;
	public bool disablecolor;

	void Awake () {
    // Keeps only the first character, so an empty letter throws here.
    letter = letter.Substring(0,1);
		blocktext.text = letter.ToUpper ();
    Disable();
	}
  public void Disable(){
		// When disablecolor is set, the neutral colour is pure white. Otherwise it is a light
		// grey.
		if (disablecolor) {
			blocksprite.color=new Color32 ( 255, 255, 255, 255);
		} else {
			blocksprite.color=new Color32 ( 245, 245, 245, 255);
		}
	}
  public void Anable(Color cl){
		blocksprite.color=cl;
	}

}
