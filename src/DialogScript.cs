/*
 * Shows game text in two ways. showDialogBox puts a message in objBox at once and hides the main
 * canvas until hideDialogBox. showObjectiveBox activates this object and types the text out with
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class DialogScript : MonoBehaviour {
	public Text dialogText;
	public Text objText;
	public GameObject objBox;
	public GamePlayManager gpm;
	public GameObject okBtn;

	private string story;
	public float speed = 0.125f;

	// Use this for initialization
	void Start () {
	}

	public void showDialogBox(string textToShow) {		
        objText.text = textToShow;
		objBox.SetActive (true);
		gpm.mainCanvas.SetActive (false);
    }

	public void hideDialogBox() {		
		objBox.SetActive (false);
		gpm.mainCanvas.SetActive (true);
	}

	public void hideObjBox() {
		gameObject.SetActive (false);
		Invoke ("showCanvas", 2.75f);
	}

	public void showCanvas() {
		gpm.mainCanvas.SetActive (true);
	}

	public void showObjectiveBox(string textToShow) {
		okBtn.SetActive (false);
		gameObject.SetActive (true);
		gameObject.SetActive (true);
		gpm.mainCanvas.SetActive (false);
		story = textToShow;
		dialogText.text = " ";
		StartCoroutine ("PlayText");
	}

	/// <summary>
	/// Appends one character every speed seconds after a leading space, so a 40-character text at
	/// 0.125 takes five seconds. The OK button appears only when typing ends.
	/// </summary>
	IEnumerator PlayText() {
		gpm.typeWriterSound.Play ();
		foreach (char c in story) {
			dialogText.text += c;
			yield return new WaitForSeconds (speed);
		}

		gpm.typeWriterSound.Stop ();
		okBtn.SetActive (true);
	}
}
