/*
 * Flips a setting when the sprite is released, shows check_on or check_off to match, and for the
 * keys MUSICA and SONIDO stores the new value in the main menu's config, saves it and updates the
 * object named SonidoManager. Start sets the label text through LM.Text and draws the starting
 * state, and SetValorInicial lets other code load activo from saved values.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {

	public bool activo = true;
	public string label="";
	public string clave = "";

	// Use this for initialization
	void Start () {
	
		this.GetComponentInChildren<EasyFontTextMesh>().Text = LM.Text(label);
		this.refrescar();
	}

	public void refrescar()
	{
		if(activo)
		{
			if("FACEBOOK".Equals(clave))
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/check_on",typeof(Sprite)) as Sprite ;
			else
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/check_on",typeof(Sprite)) as Sprite ;
		}
		else
		{
			if("FACEBOOK".Equals(clave))
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/check_off",typeof(Sprite)) as Sprite ;
			else
				this.GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/check_off",typeof(Sprite)) as Sprite ;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown()
	{
	}
	
	void OnMouseUp()
	{
		// The flip happens on release, not press, and refrescar runs before Click so the sprite
		// already shows the value Click stores.
		activo=!activo;
		this.refrescar();
		this.Click();
	}

	public void Click()
	{
		// A clave other than MUSICA or SONIDO only changes the sprite, and nothing is saved.
		if("MUSICA".Equals(clave))
		{		
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().config.Musica=activo;
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().GuardarConfig();
			GameObject.Find("SonidoManager").GetComponent<AudioManager>().musicaON = activo;
			GameObject.Find("SonidoManager").GetComponent<AudioManager>().setMusica(activo);
			GameObject.Find("SonidoManager").GetComponent<AudioManager>().PlayBoton();
		}

		if("SONIDO".Equals(clave))
		{		
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().config.Sonido=activo;
			GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>().GuardarConfig();
			GameObject.Find("SonidoManager").GetComponent<AudioManager>().sonidoON = activo;
			GameObject.Find("SonidoManager").GetComponent<AudioManager>().PlayBoton();
		}
	}

	/// <summary>
	/// Each box takes only the argument matching its own clave, so one call can be made on both
	/// boxes; any other key keeps activo and just redraws.
	/// </summary>
	public void SetValorInicial(bool musica, bool sonido)
	{
		if("MUSICA".Equals(clave))
		{		
			activo=musica;
		}

		if("SONIDO".Equals(clave))
		{		
			activo=sonido;
		}
		
		this.refrescar();
	}
}
