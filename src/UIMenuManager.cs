using UnityEngine;
using System;

/// <summary>
/// Clase encargada de la interfaz del menú principal: popups, cabecera (usuario, gemas, energía),
/// pantalla previa a la partida, rankings y control del selector de personajes.
/// Popups: Mostrar* bloquea el menú (DesactivarFondo) y muestra; Cerrar* oculta y lo desbloquea
/// (ActivarFondo); Cerrar*SinActivarBotones solo oculta, para encadenar un popup con otro.
/// </summary>
public class UIMenuManager : MonoBehaviour
{
	//Referencias. Se asignan por inspector
	public MenuPrincipalManager menu;
	public SelectorPersonaje selector;
	public Canvas canvasMenu;
	public Canvas canvasTuto;
	public AudioManager audio;
	public GameObject btn_play;
	public GameObject btn_obtener;
	public GameObject popup_regalo;
	public GameObject popup_ranking;
	public GameObject popup_ranking_general;
	public EasyFontTextMesh posicionLigaGeneral;
	public GameObject[] gemasEfectoFly;
	public GameObject[] rayosEfectoFly;
	// Set by MenuPrincipalManager when the league reward arrives on opening the ranking: the
	// ranking opens once the reward popup is closed.
	public bool abrirRankingPostRecompensa = false;

	//Popups
	GameObject popupOptions;
	GameObject popupAbout;
	GameObject popupUsuario;
	GameObject popupInfo;
	GameObject popupEnergia;
	GameObject popupCompra;
	GameObject popupBanderas;
	GameObject popupPowerup;
	GameObject popupPersonaje;
	GameObject popupRecompensa;

	//Otras referencias
	GameObject fondo;
	GameObject cargando;
	GameObject panelPreMatch;
	GameObject preMatchJ1;
	GameObject preMatchJ2;
	GameObject buscandoRival;
	EasyFontTextMesh txtNick;
	EasyFontTextMesh txtGemas;
	EasyFontTextMesh txtPlanetas;
	EasyFontTextMesh txtEnergia;
	EasyFontTextMesh txtTimerEnergia;
	EasyFontTextMesh txtTiempoVideo;
	EasyFontTextMesh txtMensaje;
	EasyFontTextMesh txtPersonajeDisponible;
	GameObject btnVideoGemas;
	GameObject flechaIzq;
	GameObject flechaDer;
	GameObject banderaBoton;
	GameObject btnRegalo;
	Transform padreBtnRegalo;
	GameObject btnVotar;
	GameObject btnLiga;

	//Recompensa mostrada
	const string RECOMPENSA_DIARIA = "DIARIA";
	const string RECOMPENSA_LIGA = "LIGA";
	const string RECOMPENSA_INTERVALO = "INTERVALO";
	const string RECOMPENSA_COMPRA = "COMPRA";
	string tipoRecompensa = "";
	string cantidadRecompensa = "0";

	/// <summary>
	/// Awake
	/// Cachea las referencias. GameObject.Find only sees active objects, so everything is found
	/// here, while the scene is still fully active, before any popup is hidden.
	/// </summary>
	void Awake ()
	{
		popupOptions = GameObject.Find ("popup_options");
		popupAbout = GameObject.Find ("popup_about");
		popupUsuario = GameObject.Find ("popup_usuario");
		popupInfo = GameObject.Find ("popup_info");
		popupEnergia = GameObject.Find ("popup_energia");
		popupCompra = GameObject.Find ("popup_compra");
		popupBanderas = GameObject.Find ("popup_banderas");
		popupPowerup = GameObject.Find ("popup_powerup");
		popupPersonaje = GameObject.Find ("popup_personaje");
		popupRecompensa = GameObject.Find ("popup_recompensa");

		fondo = GameObject.Find ("FondoPopup");
		cargando = GameObject.Find ("Cargando");
		panelPreMatch = GameObject.Find ("PanelPreMatch");
		preMatchJ1 = panelPreMatch.transform.Find ("PreMatchJ1").gameObject;
		preMatchJ2 = panelPreMatch.transform.Find ("PreMatchJ2").gameObject;
		buscandoRival = panelPreMatch.transform.Find ("buscando_rival").gameObject;

		txtNick = GameObject.Find ("txtNickHud").GetComponent<EasyFontTextMesh> ();
		txtGemas = GameObject.Find ("txtGemasHud").GetComponent<EasyFontTextMesh> ();
		txtPlanetas = GameObject.Find ("txtPlanetasHud").GetComponent<EasyFontTextMesh> ();
		txtEnergia = GameObject.Find ("txtEnergiaHud").GetComponent<EasyFontTextMesh> ();
		txtTimerEnergia = GameObject.Find ("txtTimerEnergiaHud").GetComponent<EasyFontTextMesh> ();
		txtTiempoVideo = GameObject.Find ("txtTiempoVideoHud").GetComponent<EasyFontTextMesh> ();
		txtMensaje = GameObject.Find ("txtMensajeHud").GetComponent<EasyFontTextMesh> ();
		txtPersonajeDisponible = GameObject.Find ("txtPersonajeDisponibleHud").GetComponent<EasyFontTextMesh> ();
		btnVideoGemas = GameObject.Find ("btn_video_gemas");
		flechaIzq = GameObject.Find ("flecha_izq");
		flechaDer = GameObject.Find ("flecha_der");
		banderaBoton = GameObject.Find ("banderaSeleccionada");
		btnRegalo = GameObject.Find ("btn_regalo");
		// The tutorial moves the gift button into its canvas (step 5); closing the first gift
		// puts it back here.
		padreBtnRegalo = btnRegalo.transform.parent;
		btnVotar = GameObject.Find ("btn_votar");
		btnLiga = GameObject.Find ("btn_ranking");

		// Popups start hidden (MenuPrincipalManager.Start closes them again). popup_banderas is
		// left to Start, which first looks up ContenedorBanderas, inside it, by name.
		GameObject[] ocultos = { popupOptions, popupAbout, popupUsuario, popupInfo, popupEnergia, popupCompra, popupPowerup,
			popupPersonaje, popupRecompensa, popup_regalo, popup_ranking, popup_ranking_general, panelPreMatch, cargando };
		foreach (GameObject o in ocultos) {
			o.SetActive (false);
		}
		fondo.SetActive (false);
		// The tutorial is shown only by MenuPrincipalManager.MostrarTuto.
		canvasTuto.gameObject.SetActive (false);
	}

	/// <summary>
	/// Start
	/// Prepara los canvas y, medio segundo después, coloca el selector en el personaje guardado.
	/// </summary>
	void Start ()
	{
		Utils.PrepararCanvasIphone10 (Camera.main, canvasMenu);
		Utils.PrepararCanvasIphone10 (Camera.main, canvasTuto);
		// SelectorPersonaje builds its characters 0.5 s after its Start; the saved one is
		// selected just after that.
		Invoke ("SeleccionarPersonajeInicial", 0.6f);
	}

	void SeleccionarPersonajeInicial ()
	{
		selector.seleccionarPersonajeGuardadoEnConfig ();
	}

	EasyFontTextMesh Texto (GameObject padre, string hijo)
	{
		return padre.transform.Find (hijo).GetComponent<EasyFontTextMesh> ();
	}

	void Etiqueta (GameObject padre, string hijo, string clave)
	{
		Texto (padre, hijo).Text = LM.Text (clave);
	}

	Sprite SpriteBandera (string numero)
	{
		return Resources.Load ("Imagenes/Banderas/" + numero, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Textos fijos de la escena en el idioma elegido (inicio y cambio de idioma).
	/// </summary>
	public void SetearTextPorDefecto ()
	{
		Etiqueta (btn_play, "txt_jugar", "JUGAR");
		Etiqueta (btn_obtener, "txt_obtener", "OBTENER");
		Etiqueta (popupOptions, "txt_titulo", "OPCIONES");
		Etiqueta (popupOptions, "txt_idioma", "Idioma");
		Etiqueta (popupAbout, "txt_titulo", "ACERCA DE");
		Etiqueta (popupUsuario, "txt_titulo", "PERFIL");
		Etiqueta (popupEnergia, "txt_titulo", "ENERGÍA");
		Etiqueta (popupEnergia, "txt_video", "Ver vídeo");
		Etiqueta (popupCompra, "txt_titulo", "TIENDA");
		Etiqueta (popupBanderas, "txt_titulo", "BANDERAS");
		Etiqueta (popupPersonaje, "txt_titulo", "OBTENER PERSONAJE");
		Etiqueta (popup_regalo, "txt_equipar", "EQUIPAR");
		Etiqueta (popup_ranking, "txt_titulo", "LIGA");
		Etiqueta (popup_ranking, "txt_cab_victorias", "Victorias");
		Etiqueta (popup_ranking, "txt_cab_derrotas", "Derrotas");
		Etiqueta (popup_ranking, "txt_cab_palabras", "Palabras");
		Etiqueta (popup_ranking_general, "txt_titulo", "RANKING MUNDIAL");
		// CheckBox sets its caption only in its Start; a language change while the options are
		// open re-texts them here.
		foreach (CheckBox cb in popupOptions.GetComponentsInChildren<CheckBox> ()) {
			cb.GetComponentInChildren<EasyFontTextMesh> ().Text = LM.Text (cb.label);
		}
	}

	// ---------------------------------------------------------------- Vistas

	public void enableCamaraMenu ()
	{
		canvasMenu.enabled = true;
		canvasTuto.enabled = true;
		panelPreMatch.SetActive (false);
	}

	public void enableCamaraTuto ()
	{
		enableCamaraMenu ();
	}

	/// <summary>
	/// Popup over the menu, e.g. a network error coming back from the pre-match screen.
	/// </summary>
	public void enableCamaraPopup ()
	{
		enableCamaraMenu ();
	}

	/// <summary>
	/// Pre-match screen. SelectorPersonaje reads canvasMenu.enabled to know the menu is not shown.
	/// </summary>
	public void enableCamaraMatch ()
	{
		canvasMenu.enabled = false;
		canvasTuto.enabled = false;
		panelPreMatch.SetActive (true);
	}

	/// <summary>
	/// ActivarFondo gives the menu its input back: the blocking layer behind popups is removed.
	/// </summary>
	public void ActivarFondo ()
	{
		fondo.SetActive (false);
	}

	public void DesactivarFondo ()
	{
		fondo.SetActive (true);
	}

	void Mostrar (GameObject popup)
	{
		DesactivarFondo ();
		popup.SetActive (true);
	}

	void Cerrar (GameObject popup)
	{
		popup.SetActive (false);
		ActivarFondo ();
	}

	public bool popupEnabled (string popup)
	{
		if ("ranking".Equals (popup)) {
			return popup_ranking.activeInHierarchy;
		}
		return false;
	}

	public void mostrarCargando (int peticionesLanzadas)
	{
		cargando.SetActive (peticionesLanzadas > 0);
	}

	// ---------------------------------------------------------------- Popups

	/// <summary>
	/// The toggles and language buttons show the saved settings.
	/// </summary>
	public void MostrarPopupOptions ()
	{
		Mostrar (popupOptions);
		foreach (CheckBox cb in popupOptions.GetComponentsInChildren<CheckBox> ()) {
			cb.SetValorInicial (menu.config.Musica, menu.config.Sonido);
		}
		foreach (OptButton ob in popupOptions.GetComponentsInChildren<OptButton> ()) {
			ob.activo = Convert.ToInt32 (ob.clave) == menu.config.Idioma;
			ob.refrescar ();
		}
	}

	public void CerrarPopupOptions ()
	{
		Cerrar (popupOptions);
	}

	public void CerrarPopupOptionsSinActivarBotones ()
	{
		popupOptions.SetActive (false);
	}

	public void MostrarPopupAbout ()
	{
		Mostrar (popupAbout);
	}

	/// <summary>
	/// No script closes About; its close button is wired to this method in the scene.
	/// </summary>
	public void CerrarPopupAbout ()
	{
		Cerrar (popupAbout);
	}

	public void MostrarPopupUsuario ()
	{
		Mostrar (popupUsuario);
		Usuario u = menu.usr;
		Texto (popupUsuario, "txt_nick").Text = u.Nick;
		Texto (popupUsuario, "txt_planetas").Text = LM.Text ("Nivel") + ": " + u.Planetas;
		Texto (popupUsuario, "txt_victorias").Text = LM.Text ("Victorias") + ": " + u.Victorias;
		Texto (popupUsuario, "txt_derrotas").Text = LM.Text ("Derrotas") + ": " + u.Derrotas;
		Texto (popupUsuario, "txt_empates").Text = LM.Text ("Empates") + ": " + u.Empates;
		Texto (popupUsuario, "txt_banderas").Text = LM.Text ("Banderas") + ": " + menu.getBanderasObtenidas ();
		popupUsuario.transform.Find ("bandera").GetComponent<SpriteRenderer> ().sprite = SpriteBandera (u.Bandera);
	}

	public void CerrarPopupUsuario ()
	{
		Cerrar (popupUsuario);
	}

	public void CerrarPopupUsuarioSinActivarBotones ()
	{
		popupUsuario.SetActive (false);
	}

	/// <summary>
	/// Flags won since the start show unlocked: the first page is loaded again on opening.
	/// </summary>
	public void MostrarPopupBanderas ()
	{
		Mostrar (popupBanderas);
		menu.NavegarBanderas ("");
	}

	public void CerrarPopupBanderas ()
	{
		Cerrar (popupBanderas);
	}

	public void CerrarPopupBanderasSinActivarBotones ()
	{
		popupBanderas.SetActive (false);
	}

	/// <summary>
	/// Price of the missing units, as MenuPrincipalManager.ComprarEnergia charges it.
	/// </summary>
	public void MostrarPopupEnergia ()
	{
		Mostrar (popupEnergia);
		Texto (popupEnergia, "txt_energia").Text = menu.config.Energia + "/" + Utils.TOTAL_ENERGIA;
		Texto (popupEnergia, "txt_precio").Text = "" + ((Utils.TOTAL_ENERGIA - menu.config.Energia) * Utils.GEMAS_X_ENERGIA);
	}

	public void CerrarPopupEnergia ()
	{
		Cerrar (popupEnergia);
	}

	public void CerrarPopupEnergiaSinActivarBotones ()
	{
		popupEnergia.SetActive (false);
	}

	public void MostrarPopupCompra ()
	{
		Mostrar (popupCompra);
	}

	public void CerrarPopupCompra ()
	{
		Cerrar (popupCompra);
	}

	public void CerrarPopupCompraSinActivarBotones ()
	{
		popupCompra.SetActive (false);
	}

	/// <summary>
	/// Called by IAPManager once the store is ready: the localized price of each gem pack.
	/// </summary>
	public void ponerPrecioBotonesCompra ()
	{
		Texto (popupCompra, "txt_precio2500").Text = IAPManager.instance.getPrecio2500Gemas ();
		Texto (popupCompra, "txt_precio8000").Text = IAPManager.instance.getPrecio8000Gemas ();
		Texto (popupCompra, "txt_precio30000").Text = IAPManager.instance.getPrecio30000Gemas ();
		Texto (popupCompra, "txt_precio170000").Text = IAPManager.instance.getPrecio170000Gemas ();
	}

	// ---------------------------------------------------------------- Regalo

	/// <summary>
	/// No gift request while the gift popup is showing.
	/// </summary>
	public bool PuedoMostrarRegalo ()
	{
		return !popup_regalo.activeSelf;
	}

	/// <summary>
	/// Each gift starts closed; RegaloScript opens it on a tap. The close button does not reset
	/// it, so it is reset here.
	/// </summary>
	public void MostrarPopupRegalo ()
	{
		Mostrar (popup_regalo);
		popup_regalo.GetComponent<RegaloScript> ().abierto = false;
		popup_regalo.GetComponent<Animator> ().Play ("regalo_cerrado");
	}

	public void CerrarPopupRegalo ()
	{
		Cerrar (popup_regalo);
	}

	public void CerrarPopupRegaloSinActivarBotones ()
	{
		popup_regalo.SetActive (false);
	}

	public void MostrarPopupPrimerRegalo ()
	{
		MostrarPopupRegalo ();
	}

	/// <summary>
	/// Ends tutorial step 5: the gift button goes back to the menu and the guide moves on.
	/// </summary>
	public void CerrarPopupPrimerRegalo ()
	{
		CerrarPopupRegalo ();
		btnRegalo.transform.SetParent (padreBtnRegalo);
		canvasTuto.GetComponent<TutoMenuScript> ().BtnSiguienteTuto ();
	}

	/// <summary>
	/// Shows what the gift holds: a flag or a character.
	/// </summary>
	public void setPremio (Compra compra)
	{
		GameObject imgPremio = popup_regalo.transform.Find ("img_premio").gameObject;
		Transform slot = popup_regalo.transform.Find ("slot_premio");
		foreach (Transform t in slot) {
			Destroy (t.gameObject);
		}
		if ("BANDERA".Equals (compra.Articulo)) {
			imgPremio.SetActive (true);
			imgPremio.GetComponent<SpriteRenderer> ().sprite = SpriteBandera (compra.Numero);
			Texto (popup_regalo, "txt_premio").Text = LM.Text ("¡Nueva bandera!");
		}
		if ("PERSONAJE".Equals (compra.Articulo)) {
			imgPremio.SetActive (false);
			PonerPersonaje (slot, compra.Numero);
			Texto (popup_regalo, "txt_premio").Text = LM.Text ("¡Nuevo personaje!");
			// MenuPrincipalManager saves the new character right after this call, and the
			// selector reads the saved profile.
			Invoke ("RefrescarPersonajesObtenidos", 0.1f);
		}
	}

	void RefrescarPersonajesObtenidos ()
	{
		selector.PersonajeObtenido ();
	}

	public void EfectoBotonRegalo (string animacion)
	{
		btnRegalo.GetComponent<Animator> ().Play (animacion);
	}

	// ---------------------------------------------------------------- Personaje y powerup

	/// <summary>
	/// Legendary characters (from TOTAL_PERSONAJES_NORMALES on) cost money in the store, the
	/// others gems.
	/// </summary>
	public void MostrarPopupPersonaje ()
	{
		Mostrar (popupPersonaje);
		int num = int.Parse (selector.selec);
		bool legendario = num >= Utils.TOTAL_PERSONAJES_NORMALES;
		if (legendario) {
			Texto (popupPersonaje, "txt_precio").Text = IAPManager.instance.getPrecioLegendario ((num - Utils.TOTAL_PERSONAJES_NORMALES) + "");
		} else {
			Texto (popupPersonaje, "txt_precio").Text = Utils.GetPrecioPersonajeStr (selector.selec);
		}
		popupPersonaje.transform.Find ("icono_gema").gameObject.SetActive (!legendario);
	}

	public void CerrarPopupPersonaje ()
	{
		Cerrar (popupPersonaje);
	}

	public void CerrarPopupPersonajeSinActivarBotones ()
	{
		popupPersonaje.SetActive (false);
	}

	public void MostrarPopupPowerup (PowerUp p)
	{
		Mostrar (popupPowerup);
		Texto (popupPowerup, "txt_nombre").Text = LM.Text (p.nombre);
		Texto (popupPowerup, "txt_rareza").Text = LM.Text (p.rareza);
		Texto (popupPowerup, "txt_descripcion").Text = Utils.formatearTexto (LM.Text (p.descripcion), 24);
		popupPowerup.transform.Find ("img_powerup").GetComponent<SpriteRenderer> ().sprite = p.getSprite (p.tipo);
	}

	public void CerrarPopupPowerup ()
	{
		Cerrar (popupPowerup);
	}

	public void CerrarPopupPowerupSinActivarBotones ()
	{
		popupPowerup.SetActive (false);
	}

	// ---------------------------------------------------------------- Info

	/// <summary>
	/// The server's startup message (PlayerPrefs "Info"), its action on the OK button. Without
	/// one there is nothing to show.
	/// </summary>
	public void MostrarPopupInfo ()
	{
		if (menu.info == null) {
			return;
		}
		MostrarPopupInfo (LM.Text ("Información"), Utils.formatearTexto (menu.info.Mensaje, 20), LM.Text ("Vale"), menu.info.Accion);
	}

	/// <summary>
	/// accion is what BotonesMenuController.OkPopupInfo does on OK.
	/// </summary>
	public void MostrarPopupInfo (string titulo, string texto, string textoBoton, string accion)
	{
		Mostrar (popupInfo);
		Texto (popupInfo, "txt_titulo").Text = titulo;
		Texto (popupInfo, "txt_texto").Text = texto;
		Texto (popupInfo, "txt_boton").Text = textoBoton;
		menu.accionBtnInfo = accion;
	}

	/// <summary>
	/// Also brings the menu back when the popup came over the pre-match screen.
	/// </summary>
	public void CerrarPopupInfo ()
	{
		Cerrar (popupInfo);
		enableCamaraMenu ();
	}

	public void CerrarPopupInfoSinActivarBotones ()
	{
		popupInfo.SetActive (false);
	}

	public void CerrarPopupInfoSinActivarMenu ()
	{
		popupInfo.SetActive (false);
	}

	// ---------------------------------------------------------------- Recompensas

	public void MostrarPopupRecompensaDiaria (string cantidad)
	{
		MostrarPopupRecompensa (RECOMPENSA_DIARIA, LM.Text ("Recompensa diaria"), cantidad);
	}

	public void MostrarPopupRecompensaLiga (string cantidad)
	{
		MostrarPopupRecompensa (RECOMPENSA_LIGA, LM.Text ("Recompensa de la Liga"), cantidad);
	}

	public void MostrarPopupRecompensaIntervalo (string cantidad)
	{
		MostrarPopupRecompensa (RECOMPENSA_INTERVALO, LM.Text ("¡Recompensa!"), cantidad);
	}

	public void MostrarPopupRecompensaCompra (string cantidad)
	{
		MostrarPopupRecompensa (RECOMPENSA_COMPRA, LM.Text ("¡Gracias por tu compra!"), cantidad);
	}

	void MostrarPopupRecompensa (string tipo, string titulo, string cantidad)
	{
		tipoRecompensa = tipo;
		cantidadRecompensa = cantidad;
		Mostrar (popupRecompensa);
		Texto (popupRecompensa, "txt_titulo").Text = titulo;
		Texto (popupRecompensa, "txt_cantidad").Text = "+" + cantidad;
	}

	/// <summary>
	/// Closing a reward counts its gems up on the counter and saves them. Daily and league rewards
	/// are then cleared from the profile, or every start would show them again. The next pending
	/// reward follows; after a league reward claimed from the ranking button the ranking opens.
	/// </summary>
	public void CerrarPopupRecompensa ()
	{
		if (!popupRecompensa.activeSelf) {
			return;
		}
		Cerrar (popupRecompensa);

		int cantidad = Convert.ToInt32 (cantidadRecompensa);
		if (RECOMPENSA_DIARIA.Equals (tipoRecompensa)) {
			menu.usr.Recompensa = "0";
		}
		if (RECOMPENSA_LIGA.Equals (tipoRecompensa)) {
			menu.usr.RecompensaLiga = "0";
			// RespuestaGetRecompensaLiga already raised the counter's target by the reward without
			// lowering the balance, so only the count up is left to do.
			if (abrirRankingPostRecompensa) {
				cantidad = 0;
			}
		}
		tipoRecompensa = "";
		menu.GemasUpDown (cantidad, true);

		menu.MostrarRecompensas ();

		if (abrirRankingPostRecompensa && !popupRecompensa.activeSelf) {
			abrirRankingPostRecompensa = false;
			MostrarPopupRanking ();
			audio.PlayBoton ();
			menu.MostrarRanking ();
		}
	}

	public void CerrarPopupRecompensaSinActivarBotones ()
	{
		popupRecompensa.SetActive (false);
	}

	// ---------------------------------------------------------------- Rankings

	public void MostrarPopupRanking ()
	{
		Mostrar (popup_ranking);
	}

	public void CerrarPopupRanking ()
	{
		Cerrar (popup_ranking);
	}

	public void CerrarPopupRankingSinActivarBotones ()
	{
		popup_ranking.SetActive (false);
	}

	/// <summary>
	/// Tutorial step 7 hid the guide to open the ranking; closing it brings the guide back at the
	/// next step.
	/// </summary>
	public void CerrarPopupRankingTuto ()
	{
		CerrarPopupRanking ();
		canvasTuto.gameObject.SetActive (true);
		canvasTuto.GetComponent<TutoMenuScript> ().BtnSiguienteTuto ();
	}

	public void MostrarPopupRankingGeneral ()
	{
		Mostrar (popup_ranking_general);
	}

	public void CerrarPopupRankingGeneral ()
	{
		Cerrar (popup_ranking_general);
	}

	public void CerrarPopupRankingGeneralSinActivarBotones ()
	{
		popup_ranking_general.SetActive (false);
	}

	/// <summary>
	/// Columns of up to ten rows joined with "\n". posUser is 0 when the player is not listed.
	/// estadoEs1: the league has ended, so there is no countdown.
	/// </summary>
	public void SetTextosRanking (string nicks, string victorias, string derrotas, string palabras, string liga, bool estadoEs1, int posUser)
	{
		Texto (popup_ranking, "txt_liga").Text = liga;
		Texto (popup_ranking, "txt_nicks").Text = nicks;
		Texto (popup_ranking, "txt_victorias").Text = victorias;
		Texto (popup_ranking, "txt_derrotas").Text = derrotas;
		Texto (popup_ranking, "txt_palabras").Text = palabras;
		if (estadoEs1) {
			Texto (popup_ranking, "txt_timer").Text = LM.Text ("Liga finalizada");
		}
		if (posUser == 0) {
			OcultarSubrayador ();
		}
	}

	public void setTimerRanking (string tiempo)
	{
		Texto (popup_ranking, "txt_timer").Text = LM.Text ("Termina en") + " " + tiempo;
	}

	public void OcultarSubrayador ()
	{
		popup_ranking.transform.Find ("subrayador").gameObject.SetActive (false);
	}

	/// <summary>
	/// Highlights the player's row at local height y.
	/// </summary>
	public void MoverSubrayador (float y)
	{
		Transform subrayador = popup_ranking.transform.Find ("subrayador");
		subrayador.gameObject.SetActive (true);
		subrayador.localPosition = new Vector3 (subrayador.localPosition.x, y, subrayador.localPosition.z);
	}

	public void MostrarStructCampeonLiga ()
	{
		popup_ranking.transform.Find ("StructCampeonLiga").gameObject.SetActive (true);
	}

	public void OcultarStructCampeonLiga ()
	{
		popup_ranking.transform.Find ("StructCampeonLiga").gameObject.SetActive (false);
	}

	/// <summary>
	/// Top ten plus the player's own row (position "#n" or "-").
	/// </summary>
	public void SetTextosRankingGeneral (string nicks, string puntos, string puesto, string puntosUsuario)
	{
		Texto (popup_ranking_general, "txt_nicks").Text = nicks;
		Texto (popup_ranking_general, "txt_puntos").Text = puntos;
		Texto (popup_ranking_general, "txt_puesto_usuario").Text = puesto;
		Texto (popup_ranking_general, "txt_nick_usuario").Text = menu.usr.Nick;
		Texto (popup_ranking_general, "txt_puntos_usuario").Text = puntosUsuario;
	}

	/// <summary>
	/// League button: the player's position and whether it went up, down or stayed. Positions
	/// are 1-based; 11 means not in the league.
	/// </summary>
	public void UpdateBotonLiga (int posAnterior, int posNueva)
	{
		btnLiga.SetActive (true);
		bool enLiga = posNueva < 11;
		Texto (btnLiga, "txt_pos_liga").Text = enLiga ? "#" + posNueva : "-";
		btnLiga.transform.Find ("ind_sube").gameObject.SetActive (enLiga && posNueva < posAnterior);
		btnLiga.transform.Find ("ind_baja").gameObject.SetActive (enLiga && posNueva > posAnterior);
		btnLiga.transform.Find ("ind_igual").gameObject.SetActive (enLiga && posNueva == posAnterior);
	}

	public void OcultarBtnLiga ()
	{
		btnLiga.SetActive (false);
	}

	// ---------------------------------------------------------------- Cabecera

	public void MostrarUserInfo (Usuario u)
	{
		txtNick.Text = u.Nick;
		txtGemas.Text = u.Gemas;
		txtPlanetas.Text = u.Planetas;
	}

	/// <summary>
	/// One step of the gem counter animation.
	/// </summary>
	public void refrescarAumentoGemas (string gemas)
	{
		txtGemas.Text = gemas;
	}

	public void setEnergia (string energia, string tiempo)
	{
		txtEnergia.Text = energia;
		txtTimerEnergia.Text = tiempo;
	}

	public void mostrarTimerEnergia (bool mostrar)
	{
		txtTimerEnergia.gameObject.SetActive (mostrar);
	}

	/// <summary>
	/// The video-for-gems button is hidden during its cooldown, which the countdown text shows.
	/// </summary>
	public void ActivarBtnVerVideoGemas ()
	{
		btnVideoGemas.SetActive (true);
	}

	public void DesactivarBtnVerVideoGemas ()
	{
		btnVideoGemas.SetActive (false);
	}

	public void setTiempoBotonVideoPorGemas (string tiempo)
	{
		txtTiempoVideo.Text = tiempo;
	}

	public void MostrarTexto (string texto)
	{
		txtMensaje.Text = texto;
	}

	public void MostrarPersonajeDisponible (string texto)
	{
		txtPersonajeDisponible.Text = texto;
	}

	public void ponerBanderaEnBoton (string numero)
	{
		banderaBoton.GetComponent<SpriteRenderer> ().sprite = SpriteBandera (numero);
	}

	public void OcultarBtnVotar ()
	{
		btnVotar.SetActive (false);
	}

	// ---------------------------------------------------------------- Selector

	/// <summary>
	/// Play for an owned character, Obtain for a locked one.
	/// </summary>
	public void ActivarBtnPlay ()
	{
		btn_play.SetActive (true);
		btn_obtener.SetActive (false);
	}

	public void DesactivarBtnPlay ()
	{
		btn_play.SetActive (false);
		btn_obtener.SetActive (true);
	}

	public void OcultarFlechasSelector ()
	{
		flechaIzq.SetActive (false);
		flechaDer.SetActive (false);
	}

	public void MostrarFlechasSelector ()
	{
		flechaIzq.SetActive (true);
		flechaDer.SetActive (true);
	}

	public void activarScrollSelector (bool activar)
	{
		selector.GetComponent<gridsnap> ().scrollActivo = activar;
	}

	public void desactivarScrollSelector ()
	{
		selector.GetComponent<gridsnap> ().scrollActivo = false;
	}

	// ---------------------------------------------------------------- Previa de la partida

	/// <summary>
	/// The player on the left; the rival's side waits for setPreMatchJ2.
	/// </summary>
	public void prepararPreMatch ()
	{
		Usuario u = menu.usr;
		PonerJugadorPreMatch (preMatchJ1, u.Planetas, u.Nick, u.Bandera, u.Personaje);
		preMatchJ2.SetActive (false);
		buscandoRival.SetActive (false);
	}

	public void EfectoBuscandoRival ()
	{
		buscandoRival.SetActive (true);
		Texto (buscandoRival, "txt_buscando").Text = LM.Text ("Buscando rival...");
		buscandoRival.GetComponent<Animator> ().Play ("buscando_rival");
	}

	public void CancelarEfectoBuscandoRival ()
	{
		buscandoRival.SetActive (false);
	}

	/// <summary>
	/// The rival from the downloaded match; a mark shows when the rival is in the world top ten.
	/// </summary>
	public void setPreMatchJ2 (string planetas, string nick, string bandera, string personaje, string usuarioID)
	{
		preMatchJ2.SetActive (true);
		PonerJugadorPreMatch (preMatchJ2, planetas, nick, bandera, personaje);
		preMatchJ2.transform.Find ("top10").gameObject.SetActive (menu.top10.Contains (usuarioID));
	}

	void PonerJugadorPreMatch (GameObject jugador, string planetas, string nick, string bandera, string personaje)
	{
		Texto (jugador, "txt_nick").Text = nick;
		Texto (jugador, "txt_planetas").Text = planetas;
		jugador.transform.Find ("bandera").GetComponent<SpriteRenderer> ().sprite = SpriteBandera (bandera);
		Transform slot = jugador.transform.Find ("slot_personaje");
		foreach (Transform t in slot) {
			Destroy (t.gameObject);
		}
		PonerPersonaje (slot, personaje);
	}

	/// <summary>
	/// A character prefab placed in a slot, as SelectorPersonaje does in the carousel.
	/// </summary>
	void PonerPersonaje (Transform slot, string numero)
	{
		GameObject c = Instantiate (Resources.Load ("Prefabs/Personajes/personaje" + numero) as GameObject);
		c.transform.SetParent (slot);
		c.transform.localPosition = new Vector3 (0, 0, c.transform.localPosition.z);
		c.SetActive (true);
	}
}
