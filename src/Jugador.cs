/*
 * Positions a player's character beside its floor group and keeps its gem count, idle seconds and
 * user data. Adding or removing floor cubes changes the list and then repositions the character.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;

public class Jugador : MonoBehaviour
{

    public int numJugador;

    public GameObject ConjuntoSuelo;

    public List<GameObject> cubosSuelo;

    public float segInactividad;

    public int gemas;

    public Usuario usuario;

    void Start()
    {
        if(Application.loadedLevelName.Equals("SopaLetras"))
        {
            refrescarPosicion();
        }

        segInactividad = 0;

        gemas = 0;
    }
    public void refrescarPosicion()
    {
        if (this.numJugador == 1)
        {
            // Player 1 stands 9 units left of the floor, others 9 right; the y offset lands the
            // "sombra" child on the floor, e.g. body 2, shadow 0.5, floor 3 gives 4.5.
            this.transform.position = new Vector3(this.ConjuntoSuelo.transform.position.x - 9, this.ConjuntoSuelo.transform.position.y + (this.transform.position.y - this.transform.Find("sombra").position.y), this.transform.position.z);
        }
        else
        {
            this.transform.position = new Vector3(this.ConjuntoSuelo.transform.position.x + 9, this.ConjuntoSuelo.transform.position.y + (this.transform.position.y - this.transform.Find("sombra").position.y), this.transform.position.z);
        }

    }

    public void anyadir(GameObject o)
    {
        // At most five cubes are kept; a sixth is dropped, yet the position still refreshes.
        if (this.cubosSuelo.Count < 5)
        {
            this.cubosSuelo.Add(o);
        }
        this.refrescarPosicion();
    }

    public void quitar()
    {
        if (this.cubosSuelo.Count > 0)
        {
            GameObject objTmp = this.cubosSuelo.ToArray()[this.cubosSuelo.ToArray().Length - 1];
            this.cubosSuelo.Remove(objTmp);
            objTmp.GetComponent<CuboSueloScript>().ocultar();
        }

        // Repositions after 0.3 seconds, even when the list was already empty.
        this.Invoke("refrescarPosicion",0.3f);
    }
}
