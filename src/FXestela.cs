/*
 * Moves an effect object in a line from inicio's position toward destino and pushes it sideways by
 * a curve whose key at 0.5 is randomized in Start. destino is read every frame, so a moving target
 * is followed.
 */
using UnityEngine;

public class FXestela : MonoBehaviour {

	public AnimationCurve curve;
	public float duracion=1.5f;
	public GameObject inicio;
	public GameObject destino;

	public int direccion;
    public float valorMin = 10f;
    public float valorMax = 90f;

	private Vector3 start;
	private float time;

	// Use this for initialization
	void Start () {
        float aux = Random.Range(valorMin, valorMax);
		// Any existing key at 0.5 is replaced, so each instance gets its own bend.
		FindOrAddKey (curve, 0.5f, aux);


		if(inicio!=null){
			start=inicio.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(destino==null){
			return;
		}
		
		Vector3 end = destino.transform.position;
		
		// Doubling deltaTime makes the trip take half a second. After 0.25 s, time is 0.5, so the
		// sideways offset equals the random value keyed in Start.
		time += Time.deltaTime * 2;
		
		Vector3 tmpPos = Vector3.Lerp(start, end, time);
		
		if(direccion==1){
			tmpPos.x += curve.Evaluate(time);
		}else{
			tmpPos.x -= curve.Evaluate(time);
		}		
		transform.position = tmpPos;
	}
	
	private static void FindOrAddKey(AnimationCurve curve , float time, float value)
	{
		for(int i=0 ; i < curve.keys.Length ; i++)
		{
			if(curve.keys[i].time == time)
			{
				curve.RemoveKey(i);
				break;
			}
		}
		curve.AddKey(time, value);
	}
}
