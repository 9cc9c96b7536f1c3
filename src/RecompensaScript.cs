using UnityEngine;

public class RecompensaScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// This needs a collider on the object. A click on it closes the reward popup.
	/// </summary>
	void OnMouseDown(){

		GameObject.Find ("UIManager").GetComponent<UIMenuManager> ().CerrarPopupRecompensa ();

	}
}
