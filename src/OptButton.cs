/*
 * Acts as one option in a radio group. Releasing it marks it active, hides its first child while
 * active, and turns off every sibling OptButton with a different clave. Click then reads clave as
 * a language code, applies it to the main menu, saves the config and resets the default texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OptButton : MonoBehaviour {

	public bool activo = false;
	
	private GameObject sombra;

	void Awake()
	{
		// Awake caches the first child before Start calls refrescar, so the child must exist.
		this.sombra = this.transform.GetChild(0).gameObject;
	}
	
	// Use this for initialization
	void Start () {
		this.refrescar();
		
	}
	
	public void refrescar()
	{
		this.sombra.SetActive(!this.activo);	
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown()
	{
		
	}
	
	void OnMouseUp()
	{
		this.activo = true;
		this.refrescar();
		this.Click();
	}
	
	public void DesactivarRestoOptions()
	{
		// Siblings are found through the parent, so this object is in the list too; the clave
		// check skips it and any sibling that shares its clave.
		foreach(OptButton ob in this.transform.parent.GetComponentsInChildren<OptButton>())
		{
			if(!ob.clave.Equals(this.clave))
			{
				ob.activo=false;
				ob.refrescar();
			}
		}
	}
	
	public string optGrupo="IDIOMA";
	public string label="";
	public string clave = "";

	public void Click()
	{
		GameObject.Find("SonidoManager").GetComponent<AudioManager>().PlayBoton();
		this.DesactivarRestoOptions();

		// Convert.ToInt32 throws on a non-numeric clave, so each option's clave must be a number
		// string.
		if(Convert.ToInt32(this.clave)==Utils.IDIOMA_ESPANYOL)
		{
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().config.Idioma=Utils.IDIOMA_ESPANYOL;
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().SetIdioma(Utils.IDIOMA_ESPANYOL);
		}

		if(Convert.ToInt32(this.clave)==Utils.IDIOMA_INGLES)
		{
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().config.Idioma=Utils.IDIOMA_INGLES;
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().SetIdioma(Utils.IDIOMA_INGLES);
		}

		GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().GuardarConfig();
		GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().SetearTextPorDefecto();
	}
}
