/*
 * Shows the variant that matches GameConstants.activeCharacter when the object starts. It either
 * enables one object from objectsToRender or swaps one material slot on this object's
 * MeshRenderer. The character number is one-based, so character 3 selects index 2 in either array.
 */
using UnityEngine;

public class LoadPlayer : MonoBehaviour
{

	public bool isMaterial;
	public GameObject[] objectsToRender;
	public Material [] materialToRender;
	public int MaterialLayerNumber;

	/// <summary>
	/// Disables every object and then enables only the chosen one, so exactly one stays active;
	/// activeCharacter must be between 1 and objectsToRender.Length.
	/// </summary>
	public void loadObject ()
	{
		for (int i = 0; i < objectsToRender.Length; i++) {
			objectsToRender [i].gameObject.SetActive (false);
		}
		objectsToRender [GameConstants.activeCharacter - 1].gameObject.SetActive (true);
	}

	/// <summary>
	/// Reading materials gives an array copy, so the edited array is assigned back for the change
	/// to show; MaterialLayerNumber chooses which slot is replaced.
	/// </summary>
	public void loadMaterial ()
	{
		Material[] tempMat = gameObject.GetComponent <MeshRenderer> ().materials;
		for (int i = 0; i < materialToRender.Length; i++) {
		}
		tempMat [MaterialLayerNumber] = materialToRender [GameConstants.activeCharacter - 1];
		gameObject.GetComponent <MeshRenderer> ().materials = tempMat;
	}

	void Start ()
	{
		Debug.Log ("Start:character: " + GameConstants.activeCharacter);
		if (isMaterial) {
			loadMaterial ();
		} else {
			loadObject ();
		}
	}
}
