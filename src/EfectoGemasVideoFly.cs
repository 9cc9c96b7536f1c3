/*
 * Animates a gem icon flying to the object named ResumenGemas1. Start records the starting
 * position, picks a duration between 1.1 and 2 seconds and hides the icon, so Empezar must come
 * after Start. Empezar shows it again at that start, scales it to 1 by 1 and moves it to the
 * counter over that duration; Ocultar, invoked after the same duration, logs both local heights
 * and hides it.
 */
using UnityEngine;
using System.Collections;

public class EfectoGemasVideoFly : MonoBehaviour
{

    private Vector3 posIni;

    public GameObject meter;

    private float vel;

    // Use this for initialization
    void Start()
    {

        posIni = this.transform.position;

        vel = UnityEngine.Random.Range(1.1f, 2f);

        this.gameObject.SetActive(false);



    }

    public void Empezar()
    {
        this.gameObject.SetActive(true);
        this.transform.position = posIni;
        meter = GameObject.Find("ResumenGemas1");
        Doempieza();

        Invoke("Ocultar",vel);
    }

    private void Doempieza()
    {

        this.gameObject.SetActive(true);
        Vector3 x = new Vector3(1f,1f,this.transform.localScale.z);

        Hashtable h = iTween.Hash("scale", x, "time", vel, "easeType", "spring");



        iTween.ScaleTo(this.gameObject, h);

        //mover la posicion del icono hacia la posicion del contador de gemas

        iTween.MoveTo(this.gameObject, iTween.Hash("position", meter.transform.position, "time", vel, "easeType", "easeInQuad"));
    }


    void Ocultar()
    {

        Debug.Log(this.transform.localPosition.y + " - "+ meter.transform.localPosition.y);



        this.gameObject.SetActive(false);
    }



}
