/*
 * Drives the match screen of a two-player game: it caches scene objects in Awake, then shows the
 * clock, gem counters and leader flag during play, plays board, word and power-up effects, and
 * builds the post-match summary. State is kept in fields shared between methods, such as the flag
 * owner, the saved button positions, the laser origin and target, and the list of shorted letters.
 * Timed steps use Invoke and InvokeRepeating with method names, so those methods read their inputs
 * from fields instead of parameters. Gem changes go through the JuegoManager reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using DigitalRuby.LightningBolt;

/// <summary>
///  Clase encargada de control aspectos relativos a la interfaz
/// </summary>
public class UIManager : MonoBehaviour
{
	//Referencias a cámaras/Canvas. Se asignan por inspector
	public JuegoManager juego;
	public Camera camaraPre;
	public Camera camaraJuego;
	public Camera camaraResumen;
	public Camera camaraCargando;
	public Camera camaraTuto;
	//Otras Referencias
	public GameObject panelJuego;
	public GameObject panelPost;
	public GameObject panelTuto;
	public Canvas canvasCargando;
	public Canvas canvasJuego;
	public Canvas canvasPost;
	public Canvas canvasTuto;
	public SpriteRenderer planetaPostPartida;
	public UnityEngine.UI.Image imgPopupItem;
	public TextMesh txtNombreItem;
	public TextMesh txtDescItem;
	public GameObject efectoGemasVideo;

	//Variables Auxiliares
	private Vector3 posicion;
	GameObject objetoExpl1 ;
	GameObject objetoExpl2 ;
	GameObject reloj;
	GameObject btnVerVideo;
	GameObject btnVolverMenu;
	GameObject btnShare;
	public GameObject intro;
	/// <summary>
	/// Particle templates taken from the children of the object tagged ContenedorParticulas, in
	/// child order; index 0 is the trail used by efectoEstelas and index 1 the stars used by
	/// efectoEstrellas.
	/// </summary>
	GameObject[] ArrayParticulas;
	public GameObject textoPerfect;
	GameObject suelo1;
	GameObject suelo2;
	GameObject cuboSuelo;
	public GameObject radar;
	/// <summary>
	/// Radar start position, recorded in Awake so RecolocarRadar can put the radar back after each
	/// sweep.
	/// </summary>
	Vector3 posIniRadar;
	GameObject senyal;
	/// <summary>
	/// Who currently shows the leader flag: "J1", "J2" or "" for a tie; setTiempo only plays the
	/// flag animations and sound when this changes.
	/// </summary>
	string posicionBandera = "";
	public EasyFontTextMesh gemasJ1;
	public EasyFontTextMesh gemasJ2;
	public GameObject gemasJ1Resumen;
	public GameObject gemasJ2Resumen;
	public EasyFontTextMesh MedallasJ1;
	public EasyFontTextMesh NickJ1;
	public EasyFontTextMesh MedallasJ2;
	public EasyFontTextMesh NickJ2;
	GameObject bandera1;
	GameObject bandera2;
	GameObject medallaResumen1;
	GameObject medallaResumen2;
	GameObject banderaResumen;
	GameObject numLetras;	
	GameObject torre;
	float minutos;
	float segundos;
	/// <summary>
	/// Button positions recorded by OcultarBotonesResumen and used by MostrarBotonesResumen as the
	/// targets to slide back to.
	/// </summary>
	Vector3 posBtn1Inicial; 
	Vector3 posBtn2Inicial;
	Vector3 posBtn3Inicial;
	/// <summary>
	/// True for 1.5 seconds after an Escape press; a second press in that window quits.
	/// </summary>
	bool botonBack = false;
	public GameObject queda_poco_tiempo;
	/// <summary>
	/// Names of letters already hit by EfectoCortocircuito, kept across calls so the same letter is
	/// not chosen twice.
	/// </summary>
	public List<string> letrasCortocircuito = new List<string>();
	public EasyFontTextMesh txtAumentoEfecto10;





	/// <summary>
	/// Awake
	/// Cachea las referencias a los objetos de la escena y prepara los efectos de partículas
	/// </summary>
	void Awake ()
	{		
		cuboSuelo = GameObject.Find ("CuboSueloPlantilla");
		suelo1 = GameObject.Find ("ConjuntoSuelo1");
		suelo2 = GameObject.Find ("ConjuntoSuelo2");
		reloj = GameObject.Find ("Reloj");
		bandera1 = GameObject.Find ("Bandera1");
		bandera2 = GameObject.Find ("Bandera2");
		btnVerVideo = GameObject.Find ("btnVerVideo");
		btnVolverMenu = GameObject.Find ("btnVolverMenu");
		btnShare = GameObject.Find ("btnShare");
		MedallasJ1 = GameObject.Find ("MedallasJug1").GetComponent<EasyFontTextMesh> ();
		MedallasJ2 = GameObject.Find ("MedallasJug2").GetComponent<EasyFontTextMesh> ();
		medallaResumen1 = GameObject.Find ("MedallaResumenJ1");
		medallaResumen2 = GameObject.Find ("MedallaResumenJ2");
		banderaResumen = GameObject.Find ("BanderaResumen");
		textoPerfect = GameObject.Find ("txtPerfecto");
		textoPerfect.GetComponent<EasyFontTextMesh>().Text = LM.Text("¡PERFECTO!");
		panelPost = GameObject.Find ("PanelPost");
		panelJuego = GameObject.Find ("PanelFondoJuego");
		numLetras = GameObject.Find ("NumLetras");
		torre = GameObject.Find("torre");

		// Runs after panelPost has been found above, because enableCamaraResumen(false)
		// deactivates that panel.
		enableCamaraResumen (false);

		// radar is assigned in the inspector, so it is available here even though it is not looked
		// up by name.
		posIniRadar = radar.transform.position;
		//efectos
		List<GameObject> listaParticulas = new List<GameObject> ();
		// Each template is stopped and collected, then deactivated after the planet is chosen, so
		// none of them plays in the scene; copies are made later with Instantiate and activated
		// one by one.
		int childs = GameObject.FindGameObjectWithTag ("ContenedorParticulas").transform.childCount;
		for (int i = 0; i < childs; i++)
		{
			GameObject obj = GameObject.FindGameObjectWithTag ("ContenedorParticulas").transform.GetChild (i).gameObject;
			obj.GetComponent<ParticleSystem> ().Stop (true);
			listaParticulas.Add (obj);
		}
			
		ponerPlanetaRandom ();

		foreach (GameObject obj in listaParticulas)
		{
			obj.SetActive (false);
		}

		ArrayParticulas = listaParticulas.ToArray ();
		medallaResumen1.SetActive (false);
		medallaResumen2.SetActive (false);
		numLetras.SetActive (false);

	}

	/// <summary>
	/// Fills the header with each player's planet count and nick from the user data held by
	/// JuegoManager.
	/// </summary>
	public void mostrarInfoCabecera(){
		MedallasJ1.Text = juego.jug1.usuario.Planetas;
		MedallasJ2.Text = juego.jug2.usuario.Planetas;
		NickJ1.Text = juego.jug1.usuario.Nick;
		NickJ2.Text =  juego.jug2.usuario.Nick;


	}
	/// <summary>
	/// Start
	/// Prepara los canvas para cada dispositivo
	/// </summary>
	void Start ()
	{
		// The game camera is passed for all four canvases, including the loading, summary and
		// tutorial ones.
		Utils.PrepararCanvasIphone10 (camaraJuego, canvasCargando);
		Utils.PrepararCanvasIphone10 (camaraJuego, canvasJuego);
		Utils.PrepararCanvasIphone10 (camaraJuego, canvasPost);
		Utils.PrepararCanvasIphone10 (camaraJuego, canvasTuto);

	}

	void OnGUI(){
	}
		
	void Update ()
	{
		// First press arms botonBack and schedules its reset; a second press within 1.5 seconds
		// finds it still true and quits the application.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (botonBack) {
				Application.Quit ();
			}
			botonBack = true;
			Invoke ("botonBackFalse", 1.5f);
		}


	}

	void botonBackFalse(){
		botonBack = false;
	}

	/// <summary>
	/// The game panel is shown or hidden together with the game camera; the summary and tutorial
	/// versions below pair their panel and camera the same way.
	/// </summary>
	public void enableCamaraJuego(bool b){
		if (b) {			
			ActivarPanelJuego ();
		} else {			
			DesactivarPanelJuego ();
		}

		camaraJuego.enabled = b;
	}

	public void enableCamaraResumen(bool b){
		if (b) {			
			ActivarPanelPost ();
		} else {
			DesactivarPanelPost ();
		}
		camaraResumen.enabled = b;

	}

	public void enableCamaraTuto(bool b){
		if (b) {			
			ActivarPanelTuto ();
		} else {
			DesactivarPanelTuto ();
		}
		camaraTuto.enabled = b;
	}

	public void DesactivarPanelPost(){
		panelPost.SetActive (false);
	}
	public void ActivarPanelPost(){
		panelPost.SetActive (true);

	}
	public void DesactivarPanelJuego(){
		panelJuego.SetActive (false);
	}
	public void ActivarPanelJuego(){
		panelJuego.SetActive (true);

	}
	public void DesactivarPanelTuto(){
		panelTuto.SetActive (false);
	}
	public void ActivarPanelTuto(){
		panelTuto.SetActive (true);

	}

	/// <summary>
	/// Sends a trail particle from inicio to the object named nomDestino; direccion is 0 or 1
	/// because the integer Random.Range excludes its upper bound, and the copy is destroyed after
	/// the duration set on its FXestela.
	/// </summary>
	public void efectoEstelas (GameObject inicio, string nomDestino)
	{
		GameObject obj = Instantiate (ArrayParticulas [0]);
		obj.transform.position = inicio.transform.position;
		obj.layer = LayerMask.NameToLayer ("Particulas");
		obj.GetComponent<FXestela> ().inicio = inicio;
		obj.GetComponent<FXestela> ().destino = GameObject.Find (nomDestino);
		obj.GetComponent<FXestela> ().direccion = UnityEngine.Random.Range (0, 2);
		obj.SetActive (true);
		ParticleSystem ps = obj.GetComponent<ParticleSystem> ();
		ps.Stop (true);
		ps.Play ();
		Destroy (obj, obj.GetComponent<FXestela> ().duracion);
	}

	/// <summary>
	/// Plays a star burst at the letter's position and destroys the copy after 0.9 seconds.
	/// </summary>
	public void efectoEstrellas (GameObject letra)
	{

		GameObject obj = Instantiate (ArrayParticulas [1]);
		obj.layer = LayerMask.NameToLayer ("Particulas");
		obj.transform.position = letra.transform.position;

		obj.SetActive (true);
		ParticleSystem ps = obj.GetComponent<ParticleSystem> ();
		ps.Stop (true);
		ps.Play ();

		Destroy (obj, 0.9f);
	}

	/// <summary>
	/// Desactiva el objeto que contiene el efecto de explosion jugador 1
	/// </summary>
	public void OcultarExplosion1(){
		GameObject.FindGameObjectWithTag ("Explosion1").SetActive (false);
	}

	/// <summary>
	/// Desactiva el objeto que contiene el efecto de explosion jugador 2
	/// </summary>
	public void OcultarExplosion2(){
		GameObject.FindGameObjectWithTag ("Explosion2").SetActive (false);
	}

	/// <summary>
	/// Finds the first ground cube in the player's group whose CuboSueloScript is not visible,
	/// shows it and returns it; player 1 uses suelo1 and any other number uses suelo2. Returns null
	/// when every cube in the group is already visible.
	/// </summary>
	public GameObject AddPalabraAlSuelo (string palabra, GameObject grupo, int numJug)
	{
		if (numJug == 1) {
			for (int i = 0; i < suelo1.transform.childCount; i++) {

				GameObject obj = suelo1.transform.GetChild (i).gameObject;

				if (!obj.GetComponent<CuboSueloScript> ().visible) {

					obj.GetComponent<CuboSueloScript> ().mostrar ();

					return obj;
				}

			}

		} else {
			for (int i = 0; i < suelo2.transform.childCount; i++) {
				GameObject obj = suelo2.transform.GetChild (i).gameObject;
				if (!obj.GetComponent<CuboSueloScript> ().visible) {

					obj.GetComponent<CuboSueloScript> ().mostrar ();
					return obj;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Play the specified anim.
	/// Reproduce un clip de animacion
	/// </summary>
	public void playAnimacion (GameObject o, string accion)
	{

		o.GetComponent<Animator> ().Play (accion);

	}

	/// <summary>
	/// Rebind resets the Animator so that a following Play starts the clip again from the start.
	/// </summary>
	public void RebindAnimacion(GameObject o){
		o.GetComponent<Animator> ().Rebind();
	}


	/// <summary>
	/// Efects the aparecer tablero.
	/// Muestra el tablero, usando efectos de animacion
	/// </summary>
	public void efectoAparecerTablero ()
	{
		juego.audio.Play ("aparecer_tablero");
		// Tiles keep their own depth (taken from tile_0_0) and only grow in x and y, from 0 to 1.
		Vector3 finalScale = new Vector3 (1, 1, GameObject.Find ("PanelTablero").transform.Find ("tile_0_0").transform.localScale.z);
		Vector3 initScale = new Vector3 (0, 0, GameObject.Find ("PanelTablero").transform.Find ("tile_0_0").transform.localScale.z);

		Hashtable ht = iTween.Hash (
			               "scale", finalScale,
			               "delay", 0.5f,
			               "time", 0.4f,
			               "easeType", "spring");

		for (int i = 0; i < GameObject.Find ("PanelTablero").transform.childCount; i++) {
			GameObject tile = GameObject.Find ("PanelTablero").transform.GetChild (i).gameObject;
			// The shared hash's delay of 0.5 is overwritten for every tile with a random value
			// between 0 and 0.5, so the tiles pop in at staggered times.
			ht ["delay"] = UnityEngine.Random.RandomRange(0, 0.5f);
			tile.transform.localScale = initScale;
			iTween.ScaleTo (tile, ht);

		}

	}
	public void ocultarletrasTablero ()
	{		

		// Snaps every tile to zero size at once; the zero-time ScaleTo keeps iTween on the same
		// final scale.
		Vector3 finalScale = new Vector3 (0, 0, GameObject.Find ("PanelTablero").transform.Find ("tile_0_0").transform.localScale.z);


		Hashtable ht = iTween.Hash (
			               "scale", finalScale,
			               "time", 0f);

		for (int i = 0; i < GameObject.Find ("PanelTablero").transform.childCount; i++) {
			GameObject tile = GameObject.Find ("PanelTablero").transform.GetChild (i).gameObject;

			tile.transform.localScale = finalScale;
			iTween.ScaleTo (tile, ht);

		}

	}
	public void efectoAparecerPalabras ()
	{
		Vector3 finalScale = new Vector3 (1, 1, GameObject.Find ("palabras").transform.Find ("palabra1").transform.localScale.z);
		Vector3 initScale = new Vector3 (0, 0, GameObject.Find ("palabras").transform.Find ("palabra1").transform.localScale.z);

		Hashtable ht = iTween.Hash (
			               "scale", finalScale,
			               "delay", 0.5f,
			               "time", 0.4f,
			               "easeType", "spring");

		// delay grows before it is used, so the first word starts at 0.2 seconds, the second at
		// 0.3, and so on in 0.1 steps.
		float delay = 0.1f;
		for (int i = 0; i < GameObject.Find ("palabras").transform.childCount; i++) {
			GameObject tile = GameObject.Find ("palabras").transform.GetChild (i).gameObject;
			delay += 0.1f;
			ht ["delay"] = delay;
			tile.transform.localScale = initScale;
			iTween.ScaleTo (tile, ht);

		}
	}



	/// <summary>
	/// Called with the remaining seconds; first updates the leader flag from the gem counts, then
	/// writes the clock text.
	/// </summary>
	public void setTiempo (float tiempo)
	{

		//comprobacion exclusiva del cambio de bandera.
		if (posicionBandera != "J1" && juego.jug1.gemas > juego.jug2.gemas) {
			posicionBandera = "J1";
			playAnimacion (bandera1, "b1_mostrar");
			playAnimacion (bandera2, "b2_ocultar");
			juego.audio.Play ("bandera");

		} else if (posicionBandera != "J2" && juego.jug2.gemas > juego.jug1.gemas) {
			posicionBandera = "J2";
			playAnimacion (bandera2, "b2_mostrar");
			playAnimacion (bandera1, "b1_ocultar");
			juego.audio.Play ("bandera");

		} else if (posicionBandera != "" && juego.jug1.gemas == juego.jug2.gemas) {
			posicionBandera = "";
			playAnimacion (bandera1, "b1_ocultar");
			playAnimacion (bandera2, "b2_ocultar");
			juego.audio.Play ("bandera");
		}
		minutos = 0;
		segundos = tiempo;
		// Splits the remaining seconds into minutes and seconds for the clock. For example, 125
		// gives minutos 2 and segundos 5, shown as "02:05", and 60 gives "01:00".
		while (segundos >= 60) {
			if (segundos - 60 >= 0) {
				minutos = minutos + 1;
				segundos = segundos - 60;
			}
		}
		// The check compares formatted text, so a fractional value that rounds to "10" also
		// triggers the warning sound and animation, and it fires on every call that shows 00:10.
		if(minutos.ToString("00") == "00" && segundos.ToString("00")=="10"){
			juego.audio.Play ("tiempo");			
			queda_poco_tiempo.GetComponent<Animator>().Play("poco_tiempo_anim");
		}
		reloj.GetComponent<EasyFontTextMesh>().Text = minutos.ToString ("00") + ":" + segundos.ToString ("00");
	}

	public void inicioAnimacionInicial(){
		panelJuego.GetComponent<Animator>().Play("animacion_inicio");
	}
	public void finAnimacionInicial(){		
		intro.SetActive (false);

	}

	/// <summary>
	/// Actualizars the gemas.
	/// </summary>
	public void actualizarGemas (Jugador j1, Jugador j2)
	{	
		if (j1.gemas > 99) {
			gemasJ1.Size = 60;
			gemasJ1.FontSize = 60;
		} else {			
			gemasJ1.Size = 80;
			gemasJ1.FontSize = 80;
		}

		if (j2.gemas > 99) {
			gemasJ2.Size = 60;
			gemasJ2.FontSize = 60;
		} else {			
			gemasJ2.Size = 80;
			gemasJ2.FontSize = 80;
		}

		gemasJ1.Text = "" + j1.gemas;
		gemasJ2.Text = "" + j2.gemas;
	}

	/// <summary>
	/// While juego.videoVisto is false the large summary counters are updated and the lower count
	/// turns red, both turning red on a tie; the "+" labels are updated in every case.
	/// </summary>
	public void refrescarcontadoresResumen(float cont1, float cont2){
		if (!juego.videoVisto) {
			gemasJ1Resumen.GetComponent<EasyFontTextMesh> ().Text = formatFloatToString (cont1);
			gemasJ2Resumen.GetComponent<EasyFontTextMesh> ().Text = formatFloatToString (cont2);

		}
			
		GameObject.Find ("ResumenGemas1").GetComponent<EasyFontTextMesh> ().Text = "+" + formatFloatToString (cont1);
		GameObject.Find ("ResumenGemas2").GetComponent<EasyFontTextMesh> ().Text = "+" + formatFloatToString (cont2);
		if (!juego.videoVisto) {
			if (cont1 > cont2) {
				gemasJ2Resumen.GetComponent<EasyFontTextMesh> ().FontColorTop = Color.red;
				gemasJ2Resumen.GetComponent<EasyFontTextMesh> ().FontColorBottom = Color.red;
			} else if (cont1 < cont2) {
				gemasJ1Resumen.GetComponent<EasyFontTextMesh> ().FontColorTop = Color.red;
				gemasJ1Resumen.GetComponent<EasyFontTextMesh> ().FontColorBottom = Color.red;
			} else {
				gemasJ1Resumen.GetComponent<EasyFontTextMesh> ().FontColorTop = Color.red;
				gemasJ1Resumen.GetComponent<EasyFontTextMesh> ().FontColorBottom = Color.red;
				gemasJ2Resumen.GetComponent<EasyFontTextMesh> ().FontColorTop = Color.red;
				gemasJ2Resumen.GetComponent<EasyFontTextMesh> ().FontColorBottom = Color.red;
			}
		}
	}

	/// <summary>
	/// Formats by magnitude: 150.4 gives "150", 12.6 gives "13", 7.4 gives "7".
	/// </summary>
	private string formatFloatToString(float n){
		if (n > 99) {
			return n.ToString ("000");
		} else if (n > 9) {
			return n.ToString ("00");
		} else {
			return n.ToString ("0");
		}
	}

	public void escribirResumen(){
		
		GameObject.Find("NombreJ1Resumen").GetComponent<EasyFontTextMesh>().Text = juego.jug1.usuario.Nick;
		// Words found equals the number of ';'-separated entries in Tiempos; the empty case is
		// tested first because splitting "" gives one entry. For example "1.2;3.4;5" counts 3.
		GameObject.Find ("ResumenPalabras1").GetComponent<EasyFontTextMesh> ().Text = (juego.partidaJ1.Tiempos == "" ? 0 : juego.partidaJ1.Tiempos.Split (';').Length)+"";
		// Winner shows "+1", loser "-1", and any other ganador value, such as a draw, shows "-".
		GameObject.Find ("ResumenMedallas1").GetComponent<EasyFontTextMesh> ().Text = (juego.ganador == 1) ? "+1" : (juego.ganador == 2) ? "-1" : "-";
		GameObject.Find("NombreJ2Resumen").GetComponent<EasyFontTextMesh>().Text = juego.jug2.usuario.Nick;
		GameObject.Find ("ResumenPalabras2").GetComponent<EasyFontTextMesh> ().Text = (juego.partidaJ2.Tiempos == "" ? 0 : juego.partidaJ2.Tiempos.Split (';').Length)+"";
		GameObject.Find ("ResumenMedallas2").GetComponent<EasyFontTextMesh> ().Text = (juego.ganador == 2) ? "+1" : (juego.ganador == 1) ? "-1" : "-";
	}

	public void mostrarCargando(int peticionesLanzadas){

	}

	/// <summary>
	/// Sends the FINAL_PARTIDA event to player 1's power-up.
	/// </summary>
	public void EventoFinal10(){
		juego.powerupJ1.Accion(Evento.FINAL_PARTIDA);
	}

	/// <summary>
	/// Moves both players and player 1's power-up onto the post-match planet, then sets flag and
	/// animations by the winner. Personaje must parse as an integer or int.Parse throws; characters
	/// 11 and 14 get their own heights (1088 and 946) and others 1150, with player 1 at x -350 and
	/// player 2 at x 350.
	/// </summary>
	public void MoverJugadoresToResumen(GameObject jug1, GameObject jug2, int ganador) {
		jug1.transform.SetParent (planetaPostPartida.transform);
		jug2.transform.SetParent (planetaPostPartida.transform);
		if (int.Parse (juego.jug1.usuario.Personaje) == 11) {
			jug1.transform.localPosition = new Vector3 (-350, 1088, jug1.transform.localPosition.z);
		} else if (int.Parse (juego.jug1.usuario.Personaje) == 14) {
			jug1.transform.localPosition = new Vector3 (-350, 946, jug1.transform.localPosition.z);
		} else {
			jug1.transform.localPosition = new Vector3 (-350, 1150, jug1.transform.localPosition.z);
		}
		if (int.Parse (juego.jug2.usuario.Personaje) == 11) {
			jug2.transform.localPosition = new Vector3 (350, 1088, jug2.transform.localPosition.z);
		} else if (int.Parse (juego.jug2.usuario.Personaje) == 14) {
			jug2.transform.localPosition = new Vector3 (350, 946, jug2.transform.localPosition.z);
		} else {			
			jug2.transform.localPosition = new Vector3 (350, 1150, jug2.transform.localPosition.z);
		}
		juego.powerupJ1.objetoPowerup.transform.SetParent (planetaPostPartida.transform);
		juego.powerupJ1.objetoPowerup.transform.localPosition = new Vector3 (-550, 1000, jug1.transform.localPosition.z);

		if (ganador == 1) {
			// The flag texture is loaded from Resources by the winner's Bandera name.
			Texture2D result = (Texture2D)Resources.Load ("Imagenes/Banderas/" + juego.jug1.usuario.Bandera, typeof(Texture2D));
			banderaResumen.GetComponentInChildren<WavySprite> ().texture = result;
			// After ganador 1 the happy and sad animations each repeat at their own random
			// interval of 2 to 4 seconds; after ganador 2 both repeat every 5 seconds.
			InvokeRepeating ("PlayJ1Feliz", 0.2f, UnityEngine.Random.RandomRange (2f, 4f));
			InvokeRepeating ("PlayJ2Triste", 0.2f, UnityEngine.Random.RandomRange (2f, 4f));
		} else if (ganador == 2) {			
			Texture2D result = (Texture2D)Resources.Load ("Imagenes/Banderas/" + juego.jug2.usuario.Bandera, typeof(Texture2D));
			banderaResumen.GetComponentInChildren<WavySprite> ().texture = result;
			InvokeRepeating ("PlayJ2Feliz", 0.2f, 5);
			InvokeRepeating ("PlayJ1Triste", 0.2f, 5);
		} else {		
			banderaResumen.SetActive (false);
			RebindAnimacion(juego.jug1.gameObject);
			playAnimacion (juego.jug1.gameObject, "Normal");
			RebindAnimacion(juego.jug2.gameObject);
			playAnimacion (juego.jug2.gameObject, "Normal");
		}
	}

	/// <summary>
	/// Reparents the player under the tower object and keeps its world position.
	/// </summary>
	public void MoverJugadorToTorre(GameObject jug){
			jug.transform.SetParent (torre.transform);

	
	}

	/// <summary>
	/// Called by name through InvokeRepeating; Rebind before Play restarts the clip on each repeat.
	/// </summary>
	public void PlayJ1Feliz(){
		RebindAnimacion(juego.jug1.gameObject);
		playAnimacion (juego.jug1.gameObject, "feliz");
	}

	public void PlayJ2Feliz(){
		RebindAnimacion(juego.jug2.gameObject);
		playAnimacion (juego.jug2.gameObject, "feliz");

	}
	public void PlayJ1Triste(){
		RebindAnimacion(juego.jug1.gameObject);
		playAnimacion (juego.jug1.gameObject, "triste");
	}
	public void PlayJ2Triste(){
		RebindAnimacion(juego.jug2.gameObject);
		playAnimacion (juego.jug2.gameObject, "triste");
	}

	/// <summary>
	/// Must run before MostrarBotonesResumen, since it records the positions that method slides
	/// back to; then it pushes the video button 350 units left and the other two 350 units right in
	/// their own space.
	/// </summary>
	public void OcultarBotonesResumen(){
		
			
		posBtn1Inicial = btnVerVideo.transform.localPosition; 
		posBtn2Inicial = btnVolverMenu.transform.localPosition;
		posBtn3Inicial = btnShare.transform.localPosition;
		btnVerVideo.transform.Translate (-Vector3.right * 350);			
		btnVolverMenu.transform.Translate (Vector3.right * 350);			
		btnShare.transform.Translate (Vector3.right * 350);			

	}

	public void OcultarBotonVideo(){
		btnVerVideo.SetActive (false);
	}

	/// <summary>
	/// When the tutorial is not finished according to the saved config, the video button is hidden
	/// and only the menu and share buttons return; otherwise all three slide back over 0.8 seconds.
	/// </summary>
	public void MostrarBotonesResumen(bool jug1Gana){
		btnVolverMenu.GetComponentInChildren<EasyFontTextMesh>().Text = LM.Text("Continuar");
		//Recoge la información para asignar si se muestran los 3 co el video o solo 2

		int pasoVideo = 1;//0 no se ha completado el tutorial
		if(!Utils.TutoJuegoFinalizado(ConfigManager.CargarConfig().Aux2)){
			pasoVideo = 0;
		}
		if (pasoVideo == 0) {
			OcultarBotonVideo ();
			iTween.MoveTo (btnVolverMenu, iTween.Hash (
				"position", posBtn2Inicial,
				"islocal", true,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine));

			iTween.MoveTo (btnShare, iTween.Hash (
				"position", posBtn3Inicial,
				"islocal", true,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine));	
		} else {
			iTween.MoveTo (btnVerVideo, iTween.Hash (
				"position", posBtn1Inicial,
				"islocal", true,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine));

			iTween.MoveTo (btnVolverMenu, iTween.Hash (
				"position", posBtn2Inicial,
				"islocal", true,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine));

			iTween.MoveTo (btnShare, iTween.Hash (
				"position", posBtn3Inicial,
				"islocal", true,
				"time", 0.8f,
				"easeType", iTween.EaseType.easeInSine));
		}
	}

	/// <summary>
	/// Loads each player's flag sprite from Resources by the Bandera name of their user.
	/// </summary>
	public void SetBanderas(){
				
		(bandera1.transform.Find ("bandera1").GetComponent<SpriteRenderer> ()).sprite = Resources.Load ("Imagenes/Banderas/" + juego.jug1.usuario.Bandera, typeof(Sprite)) as Sprite;

		(bandera2.transform.Find ("bandera2").GetComponent<SpriteRenderer> ()).sprite = Resources.Load ("Imagenes/Banderas/" + juego.jug2.usuario.Bandera, typeof(Sprite)) as Sprite;


	}



	/// <summary>
	/// 1 shows player 1's summary medal; any other value shows player 2's.
	/// </summary>
	public void MostrarMedalla(int n){
		if (n == 1) {
			medallaResumen1.SetActive (true);

		} else {
			medallaResumen2.SetActive (true);

		}

	}

	/// <summary>
	/// The sprite index is n-3, so n must be at least 3 and within the sprites loaded from
	/// Imagenes/Space/nums; for example a 5-letter word uses index 2. The label hides itself 1.5
	/// seconds later.
	/// </summary>
	public void mostrarNumLetras(int n, GameObject letra){
		numLetras.SetActive (true);
		numLetras.transform.position = letra.transform.position;
		numLetras.GetComponent<SpriteRenderer>().sprite = Resources.LoadAll<Sprite>("Imagenes/Space/nums")[n-3];
		playAnimacion (numLetras, "AnimNumLetras");
		Invoke ("ocultarNumLetras", 1.5f);
	}
	void ocultarNumLetras(){
		numLetras.SetActive (false);
	}

	void ponerPlanetaRandom(){

		// The integer Random.Range excludes its upper bound, so the +1 lets valor reach
		// CANTIDAD_PLANETAS_FONDO; with 5 it picks 1 to 5. The same planet is used for the board
		// background and the post-match planet.
		int valor = UnityEngine.Random.Range(1, Utils.CANTIDAD_PLANETAS_FONDO+1);
		GameObject.Find ("bg_tablero").GetComponent<SpriteRenderer> ().sprite = Resources.Load ("Imagenes/Space/planeta" + valor, typeof(Sprite)) as Sprite;
		planetaPostPartida.sprite = Resources.Load ("Imagenes/Space/planeta" + valor, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Grows the text to full size with a 0.4 second spring, then OcultarPerfect snaps it back to
	/// zero 0.5 seconds after the call.
	/// </summary>
	public void MostrarPerfect(){		
		juego.audio.Play ("perfect");
		Vector3 finalScale = new Vector3 (1, 1, textoPerfect.transform.localScale.z);
		Vector3 initScale = new Vector3 (0, 0, textoPerfect.transform.localScale.z);


		Hashtable ht = iTween.Hash (
			               "scale", finalScale,
			               "time", 0.4f,
			               "easeType", "spring");
		iTween.ScaleTo (textoPerfect, ht);
		Invoke ("OcultarPerfect", 0.5f);
	}

	public void OcultarPerfect(){
		textoPerfect.transform.localScale = new Vector3 (0, 0, textoPerfect.transform.localScale.z);
	}

	/// <summary>
	/// strLetras must hold at least three ';'-separated letter object names; one trail leaves from
	/// each of the first three toward the acting player's display, and each adds 3 gems, 9 in
	/// total.
	/// </summary>
	public void EfectoX3(GameObject _powerup,bool jugadorLocal, string strLetras){
		_powerup.GetComponent<Animator> ().Play ("UsePowerup");
		juego.audio.Play ("estelax3");
		string[] arrayLetras = strLetras.Split (';');		
		for (int i = 0; i < 3; i++) {
			GameObject objEfecto = Instantiate (GameObject.Find ("x3Estela"));
			GameObject temp = GameObject.Find (arrayLetras [i]);
			objEfecto.transform.position = temp.transform.position;
			objEfecto.GetComponent<FXestela> ().inicio = temp;
			if (jugadorLocal) {
				objEfecto.GetComponent<FXestela> ().destino = GameObject.Find ("Display1");	
				juego.AumentarGemasJ1 (3);
			} else {
				objEfecto.GetComponent<FXestela> ().destino = GameObject.Find ("Display2");
				juego.AumentarGemasJ2 (3);
			}				
			objEfecto.GetComponent<FXestela> ().direccion = UnityEngine.Random.Range (0, 2);
			objEfecto.SetActive (true);
			Destroy (objEfecto, objEfecto.GetComponent<FXestela> ().duracion);
		}
	}

	/// <summary>
	/// Called through Invoke, which cannot pass arguments, so it reads its origin and target from
	/// origenLaser and destinoLaser set by EfectoLaser.
	/// </summary>
	private void InstanciaLaser(){
		
		juego.audio.Play ("laser");
		GameObject objEfecto = Instantiate (GameObject.Find ("Laser"));

		objEfecto.transform.position = origenLaser.transform.position;

		objEfecto.SetActive (true);
		iTween.MoveTo (objEfecto, destinoLaser, 0.2f);
		Destroy (objEfecto, 1.2f);
	}

	GameObject origenLaser;
	Vector3 destinoLaser;

	/// <summary>
	/// The laser starts at the last letter in strLetras and goes to the opponent's display; the
	/// opponent loses 3 gems once, while three shots fire at 0, 0.5 and 1 second.
	/// </summary>
	public void EfectoLaser(GameObject _powerup,bool jugadorLocal, string strLetras){
		_powerup.GetComponent<Animator> ().Play ("UsePowerup");
		string[] arrayLetras = strLetras.Split (';');		
		origenLaser = GameObject.Find (arrayLetras [arrayLetras.Length-1]);

		if (jugadorLocal) {
			destinoLaser = GameObject.Find ("Display2").transform.position;
			juego.DisminuirGemasJ2 (3);
		} else {			
			destinoLaser = GameObject.Find ("Display1").transform.position;
			juego.DisminuirGemasJ1 (3);
		}
		InstanciaLaser ();
		Invoke ("InstanciaLaser", 0.5f);
		Invoke ("InstanciaLaser", 1);

	}

	/// <summary>
	/// Acts only for the local player: sends a trail to the summary gem label, raises player 1's
	/// gems by the percentage, and saves the updated match as JSON under UltimaPartida in
	/// PlayerPrefs.
	/// </summary>
	public void EfectoGemas(GameObject origen, bool jugadorLocal, int porcentaje){
		
		if (jugadorLocal) {
			origen.GetComponent<Animator> ().Play ("UsePowerup");
			GameObject objEfecto = Instantiate (GameObject.Find ("x3Estela"));
			objEfecto.transform.position = origen.transform.position;
			objEfecto.GetComponent<FXestela> ().inicio = origen;

			objEfecto.GetComponent<FXestela> ().destino = GameObject.Find ("ResumenGemas1");

			objEfecto.GetComponent<FXestela> ().direccion = 1;
			objEfecto.SetActive (true);
			Destroy (objEfecto, objEfecto.GetComponent<FXestela> ().duracion);

			// The multiplication and division are integer operations, so the bonus rounds down. For
			// example, 45 gems at 10 percent gives 45*10/100 = 4, so the total becomes 49.
			juego.jug1.gemas += juego.jug1.gemas * porcentaje/100;
			// The label shows the new total one second later, after the trail has had time to
			// travel.
			Invoke ("AumentoGemasDelay", 1f);

			juego.partidaJ1.TotalGemas = "" + juego.jug1.gemas;
			PlayerPrefs.SetString ("UltimaPartida", JsonMapper.ToJson (juego.partidaJ1));
		}
	}

	public void AumentoGemasDelay(){
		txtAumentoEfecto10.Text = "+"+juego.jug1.gemas;
	}

	/// <summary>
	/// Sends cantidad trails to the acting player's display, each adding one gem.
	/// </summary>
	public void EfectoFinal(GameObject origen, bool jugadorLocal, int cantidad){
		origen.GetComponent<Animator> ().Play ("UsePowerup");
		for (int i = 0; i < cantidad; i++) {
			GameObject objEfecto = Instantiate (GameObject.Find ("x3Estela"));
			objEfecto.transform.position = origen.transform.position;
			objEfecto.GetComponent<FXestela> ().inicio = origen;
			if (jugadorLocal) {
				objEfecto.GetComponent<FXestela> ().destino = GameObject.Find ("Display1");	
				juego.AumentarGemasJ1 (1);
			} else {
				objEfecto.GetComponent<FXestela> ().destino = GameObject.Find ("Display2");
				juego.AumentarGemasJ2 (1);
			}				
			objEfecto.GetComponent<FXestela> ().direccion = UnityEngine.Random.Range (0, 2);
			objEfecto.SetActive (true);
			Destroy (objEfecto, objEfecto.GetComponent<FXestela> ().duracion);
		}
	}

	/// <summary>
	/// The power-up animation plays for both players, but only the local player gets the hint; if
	/// every word is already found, nothing more happens.
	/// </summary>
	public void EfectoRadar(GameObject origen, bool jugadorLocal) {		
		origen.GetComponent<Animator> ().Play ("UsePowerup");
		if (!jugadorLocal) {
			return;
		}
		PalabraColocada pal = juego.sopa.getPalabraNoEncontrada (false);
		if (pal != null) {
			juego.powerupJ1.palabra = pal.palabra;
		} else {
			return;
		}
		string[] arrayLetras = pal.letras.Split (';');

		radar.SetActive (true);


		float dist = (radar.transform.position - Camera.main.transform.position).z;
		Vector3 leftCorner = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, dist));
		// Target x is 50 units past the right screen edge, measured at the radar's depth from the
		// main camera, so the radar sweeps fully off screen in 1.2 seconds.
		float xdst = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, dist)).x + 50;
		iTween.MoveTo (radar, new Vector3 (xdst,radar.transform.position.y, radar.transform.position.z), 1.2f);
		efectoSenyalRadar (GameObject.Find (arrayLetras [0]));
		// 1.3 seconds lets the 1.2 second sweep finish before the radar is reset and hidden.
		Invoke ("RecolocarRadar", 1.3f);
	}

	void RecolocarRadar(){		
		radar.transform.position = posIniRadar;
		radar.SetActive (false);
	}

	/// <summary>
	/// The new signal is created before the previous one is destroyed, and only the newest one is
	/// kept in senyal.
	/// </summary>
	public void efectoSenyalRadar(GameObject letra) {
		GameObject objEfecto = Instantiate (GameObject.Find ("SenyalRadar"));
		EliminarSenyalesRadar ();
		senyal = objEfecto;
		objEfecto.transform.position = letra.transform.position;
		objEfecto.SetActive (true);
	}

	public void EliminarSenyalesRadar(){
		if(senyal != null){
			Destroy(senyal);
		}
	}

	public void EfectoCortocircuito(GameObject origen, bool jugadorLocal) {		
		origen.GetComponent<Animator> ().Play ("UsePowerup");
		if (!jugadorLocal) {
			return;
		}
		// Draws up to 50 more times while the letter is already in letrasCortocircuito; if the
		// last draw is still a repeat, the effect gives up.
		GameObject letra = juego.sopa.GetLetraNoUtilizada ();
		int contEscape = 0;
		while(letrasCortocircuito.Contains(letra.name) && contEscape < 50){
			letra = juego.sopa.GetLetraNoUtilizada ();
			contEscape++;
		}
		Debug.Log ("CONT ESCAPE "+contEscape);
		if (letrasCortocircuito.Contains (letra.name)) {
			return;
		}
		letrasCortocircuito.Add (letra.name);

		float delayScale = 0.5f;
		Vector3 finalScale = new Vector3 (1, 1, letra.transform.localScale.z);
		Vector3 initScale = new Vector3 (0, 0, letra.transform.localScale.z);

		// The letter shrinks to zero size after a 0.5 second delay while the impact effect plays
		// at its position and is removed after 1.7 seconds.
		Hashtable ht = iTween.Hash (
			               "scale", initScale,
			               "delay", delayScale,
			               "time", 0.4f,
			               "easeType", "spring");

		iTween.ScaleTo (letra, ht);



		GameObject objEfecto = Instantiate (GameObject.Find ("impacto_rayo"));
		objEfecto.layer = LayerMask.NameToLayer ("Particulas");
		objEfecto.transform.position = letra.transform.position;
		Destroy (objEfecto, 1.7f);

	}

	/// <summary>
	/// The sound and power-up animation play for both players; only the local player picks letters.
	/// It collects cantidad different unused letters, then for each one draws a bolt from origen,
	/// shrinks the letter after 0.5 seconds and plays an impact there.
	/// </summary>
	public void EfectoRayos(GameObject origen, bool jugadorLocal, int cantidad) {
		juego.audio.Play ("rayo");
		origen.GetComponent<Animator> ().Play ("UsePowerup");
		if (!jugadorLocal) {
			return;
		}

		List<GameObject> letrasRayo = new List<GameObject> ();
		while (letrasRayo.Count < cantidad) {
			GameObject letra = juego.sopa.GetLetraNoUtilizada ();
			if (!letrasRayo.Contains (letra)) {
				letrasRayo.Add (letra);
			}

		}

		float delayScale = 0.5f;
		for (int i = 0; i < cantidad; i++) {			
			GameObject objEfecto = Instantiate (GameObject.Find ("Rayo"));
			objEfecto.layer = LayerMask.NameToLayer ("Particulas");
			objEfecto.GetComponent<LightningBoltScript> ().StartObject = origen;
			GameObject letra = letrasRayo.ToArray () [i];
			objEfecto.GetComponent<LightningBoltScript> ().EndObject = letra;

			Vector3 finalScale = new Vector3 (1, 1, letra.transform.localScale.z);
			Vector3 initScale = new Vector3 (0, 0, letra.transform.localScale.z);

			Hashtable ht = iTween.Hash (
				               "scale", initScale,
				               "delay", delayScale,
				               "time", 0.4f,
				               "easeType", "spring");

			iTween.ScaleTo (letra, ht);



			GameObject objEfecto2 = Instantiate (GameObject.Find ("impacto_rayo"));
			objEfecto2.layer = LayerMask.NameToLayer ("Particulas");
			objEfecto2.transform.position = letra.transform.position;
			// The bolt is removed after 1 second and the impact after 1.7 seconds.
			Destroy (objEfecto, 1);
			Destroy (objEfecto2, 1.7f);
		}


	}
}
