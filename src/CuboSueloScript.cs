/*
 * Slides the object sideways with iTween spring easing: mostrar moves its local x to 0, ocultar
 * moves it to 300 for player 1 and -300 otherwise, and visible makes each call act only when the
 * state changes.
 */
using UnityEngine;

public class CuboSueloScript : MonoBehaviour {
	public int numJugador;
 public bool visible;
 private Vector3 posicion_visible, posicion_oculto;

	void Awake() {
		
	}

 public void mostrar()
 {


  if (!visible)
  {
   visible = true;

   iTween.MoveTo(this.gameObject, iTween.Hash("x", (0), "islocal", true, "time", .50, "looptype", "none", "easetype", "spring"));

   
  }
 }

 public void ocultar()
 {

  
  if (visible)
  {
   visible = false;

    if (numJugador == 1)
    {
     iTween.MoveTo(this.gameObject, iTween.Hash("x", (300), "islocal", true, "time", .50, "looptype", "none", "easetype", "spring"));

    }
    else
    {
     iTween.MoveTo(this.gameObject, iTween.Hash("x", (-300), "islocal", true, "time", .50, "looptype", "none", "easetype", "spring"));

    }

    }
 }



}
