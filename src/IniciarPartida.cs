/*
 * Iniciar hands over to menu.empezarPartida; Update does nothing.
 */
using UnityEngine;

public class IniciarPartida : MonoBehaviour {

    public JuegoManager menu;

	void Update () {
	
	}
	
	public void Iniciar(){
		menu.empezarPartida();
	}
}
