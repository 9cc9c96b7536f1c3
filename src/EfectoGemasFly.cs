/*
 * Animates a gem or lightning icon flying to its HUD counter. Empezar resets the icon to the
 * origin, picks the target by name prefix, then scales it toward 1 and moves it to the target over
 * vel seconds, after which Ocultar restores the 3x scale and hides it, ready for the next run.
 */
using System.Collections;
using UnityEngine;

public class EfectoGemasFly : MonoBehaviour {

	Vector3 posIni = new Vector3();
	public GameObject meter;

    float vel;

    private Vector3 scalefrom;
    private Vector3 scaleto;

	// Use this for initialization
	void Start () {
		
        posIni = new Vector3(0,0,0);
        // Chosen once in Start, so every flight of this instance lasts the same 1.1 to 2 seconds.
        vel = Random.Range(1.1f,2f);
        scaleto = new Vector3(1f,1f,transform.localScale.z);
        scalefrom = new Vector3(3f,3f,transform.localScale.z);
		gameObject.SetActive(false);
	}

	public void Empezar()
	{
        // Cancelling first stops a timer from an earlier flight that is still running from hiding
        // the new one early.
        CancelInvoke("Ocultar");
        transform.position = posIni;

		if(gameObject.name.StartsWith("gema"))
    		meter = GameObject.Find("GemaHud");
		if(gameObject.name.StartsWith("rayo"))
    		meter = GameObject.Find("RayoEnergia");
			
		Doempieza();

        Invoke("Ocultar",vel);
	}

    void Doempieza() 
    {
		gameObject.SetActive(true);


		Hashtable ht= iTween.Hash("scale", scaleto, "time", vel,"easeType", "easeOutSine" );
		iTween.ScaleTo(gameObject, ht);

        iTween.MoveTo(gameObject, iTween.Hash("position", meter.transform.position,"time", vel,"easeType", "easeInQuad" ));
        
    }

    void Ocultar()
    {
        transform.localScale = scalefrom;
        gameObject.SetActive(false);
    }


}
