/*
 * Handles one flag tile in the flag picker. setEstadoBandera records the state, showing the
 * sibling "Sombra" shadow for 0 and hiding it for 1, and SetImagenBandera loads the sprite
 * Imagenes/Banderas/<i>. Releasing the mouse on a state-1 tile copies its sprite to the
 * selected-flag display, closes the popup and reports numBandera to the menu.
 */
using UnityEngine;

public class SelectorBanderasScript : MonoBehaviour {

	public int indiceSprite;
	public int numBandera;
	public int estadoBandera;
	public bool seleccionada;

	GameObject sombra;

	void Start () {
		seleccionada = false;
	}

	void Awake(){

		sombra = this.transform.parent.transform.Find("Sombra").gameObject;

	}

	void Update () {	
	}


	void OnMouseDown(){

	}

	void OnMouseUp(){

		if(estadoBandera == 1){
			Debug.Log("Seleccionada: "+ numBandera);
			GameObject.Find ("banderaSeleccionada").GetComponent<SpriteRenderer> ().sprite = this.GetComponent<SpriteRenderer> ().sprite;
			GameObject.Find ("Botones").GetComponent<BotonesMenuController> ().CerrarPopupBanderas ();

			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().setBandera(numBandera);

		}
	}

	public void SetImagenBandera(int i){
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Banderas/" + i, typeof(Sprite)) as Sprite;
	}

	public void setEstadoBandera(int e){
		this.estadoBandera = e;

		// Any other state value leaves the shadow as it was.
		if(e==0){
			this.sombra.SetActive(true);
		}
		if(e == 1){
			this.sombra.SetActive(false);
		}

	}

}
