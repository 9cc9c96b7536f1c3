/*
 * Unity MonoBehaviour whose public methods are wired to main-menu buttons. A typical handler plays
 * a click or close sound through audioManager, hands the visual change to uiMenu and the game
 * logic to menuManager, and logs a Unity Analytics custom event. Several handlers branch on
 * Utils.TutoMenuFinalizado(menuManager.config.Aux2) and call tutorial-specific variants while the
 * menu tutorial is unfinished. Server requests go through phpManager as a JSON Usuario with a hash
 * from Utils.CrearHash, purchases go to IAPManager.instance, and ad videos are shown through
 * publiGoogle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class BotonesMenuController : MonoBehaviour {

    public UIMenuManager uiMenu;

    public PHPMenuManager phpManager;

    public AudioManager audioManager;

    public PubliGoogle publiGoogle;

    /// <summary>
    /// Source of config, usr, accionBtnInfo and the tutorial canvas read by most handlers, so it
    /// must be assigned before any button can fire.
    /// </summary>
    public MenuPrincipalManager menuManager;


    string gameId = "YOUR_UNITY_ADS_GAME_ID";
	string placementId = "videoPorEnergaAndroid";
	string placementIdIntervalo = "videoIntervaloAndroid";


	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// Rewarded ad for energy is shown through publiGoogle; the analytics event is logged once the
    /// show call returns.
    /// </summary>
    public void MostrarPubliPorEnergia()
    {
        audioManager.PlayBoton();
		publiGoogle.MostrarPubliEnergia();

		Analytics.CustomEvent("PubliPorEnergia");

	}

    private void ShowRewardedVideo()
    {
		if (!Advertisement.IsReady())
        {
              	return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    private void ShowRewardedVideoIntervalo()
    {
		if (!Advertisement.IsReady())
        {
              	return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResultIntervalo;
        Advertisement.Show(placementIdIntervalo, options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
			// Reward!
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", true},
				{ "error", ""},
			});

            menuManager.videoPorEnergaVisto(true);
        }
       	else if (result == ShowResult.Skipped)
        {
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", false},
				{ "error", "cancelado"},
			});

			menuManager.videoPorEnergaVisto(false);
		}
		else if (result == ShowResult.Failed)
        {
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", false},
				{ "error", "fallo al reproducir"},
			});

			menuManager.videoPorEnergaVisto(false);
        }
        
    }

	void HandleShowResultIntervalo(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
			// Reward!
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", true},
				{ "error", ""},
			});

            menuManager.videoPorGemasVisto(true);
        }
       	else if (result == ShowResult.Skipped)
        {
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", false},
				{ "error", "cancelado"},
			});

			menuManager.videoPorGemasVisto(false);
		}
		else if (result == ShowResult.Failed)
        {
			Analytics.CustomEvent("Publi", new Dictionary<string, object>
			{
				{ "completa", false},
				{ "error", "fallo al reproducir"},
			});

			menuManager.videoPorGemasVisto(false);
        }
        
    }
    

    /// <summary>
    /// Each Mostrar handler logs the same "Popup" event with a different "popup" value, so popups
    /// can be compared in one report.
    /// </summary>
    public void MostrarPopupOptions()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupOptions();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Opciones"},
		});

    }

    public void CerrarPopupOptions()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupOptions();
    }

    public void CerrarPopupPowerup()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupPowerup();
    }

    public void CerrarPopupPersonaje()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupPersonaje();
    }

    public void MostrarPopupBanderas()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupBanderas();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Banderas"},
		});
	}

    public void CerrarPopupBanderas()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupBanderas();
    }

    public void MostrarPopupUsuario()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupUsuario();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Usuario"},
		});
	}

    public void CerrarPopupUsuario()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupUsuario();
    }

    public void MostrarPopupEnergia()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupEnergia();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Energia"},
		});
	}

    /// <summary>
    /// While the tutorial is unfinished, the pointing hand mano2 is hidden and the first-gift flow
    /// runs instead of a normal gift purchase.
    /// </summary>
    public void MostrarPopupRegalo()
    {
        audioManager.PlayBoton();
        
		if(Utils.TutoMenuFinalizado(menuManager.config.Aux2))
			menuManager.ComprarRegalo();
		else{
			menuManager.UIMenu.canvasTuto.GetComponent<TutoMenuScript>().mano2.SetActive(false);
			menuManager.ComprarPrimerRegalo();
		}

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "regalo"},
		});

		// Usuario.Gemas is read after the purchase call returns, so it holds whatever that call
		// left in usr.
		Analytics.CustomEvent("PopupRegalo", new Dictionary<string, object>
		{
			{ "gemas", menuManager.usr.Gemas},
		});
	}

    public void CerrarPopupRegalo()
    {
        audioManager.PlayCerrarPopup();
		// Uses the same tutorial check as MostrarPopupRegalo so the popup that was opened is the
		// one that gets closed.
		if(Utils.TutoMenuFinalizado(menuManager.config.Aux2))		
    	    uiMenu.CerrarPopupRegalo();
		else
			uiMenu.CerrarPopupPrimerRegalo();

    }

    public void CerrarPopupEnergia()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupEnergia();
    }

    public void MostrarPopupAbout()
    {
        audioManager.PlayBoton();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "About"},
		});

        // The options popup is closed without re-enabling the menu buttons, because About opens
        // straight on top of it.
        uiMenu.CerrarPopupOptionsSinActivarBotones();
        uiMenu.MostrarPopupAbout();

    }

    public void MostrarPopupInfo()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupInfo();

    }

    public void CerrarPopupInfo()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupInfo();

    }

    /// <summary>
    /// Dispatches on menuManager.accionBtnInfo, set when the info popup was shown; the constant is
    /// the receiver of Equals, so a null action falls through to the plain close.
    /// </summary>
    public void OkPopupInfo()
    {
        audioManager.PlayBoton();

        // Ir a comprar gemas
        if(Utils.ACC_INFO_COMPRAR_GEMAS.Equals(menuManager.accionBtnInfo))
		{
            // The info popup is closed without reactivating the menu so the purchase popup opens
            // in its place.
            uiMenu.CerrarPopupInfoSinActivarMenu();
            uiMenu.MostrarPopupCompra();
		}
        // Bloquear cuenta
        else if(Utils.ACC_INFO_BLOQUEAR.Equals(menuManager.accionBtnInfo))
		{
            Application.Quit();
		}
        else if(Utils.ACC_INFO_WEB.Equals(menuManager.accionBtnInfo))
		{
            Analytics.CustomEvent("WebZalrora");
            Application.OpenURL(Utils.URL_WEB);
		}
        else if(Utils.ACC_INFO_GOTOMARKET.Equals(menuManager.accionBtnInfo))
		{
            // On platforms other than Android and iOS this branch does nothing and the info popup
            // stays open.
            if (Application.platform == RuntimePlatform.Android) 
			{
                Application.OpenURL(Utils.URL_MARKET_ANDROID);
            } 
			else if (Application.platform == RuntimePlatform.IPhonePlayer) 
			{
                Application.OpenURL(Utils.URL_MARKET_IOS);
            }
		}
        else
        // Cerrar popup
            uiMenu.CerrarPopupInfo();
    }

    public void MostrarPopupCompra()
    {
        audioManager.PlayBoton();
        uiMenu.MostrarPopupCompra();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Compra"},
		});
	}

    public void CerrarPopupCompra()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupCompra();
    }

    public void MostrarPopupRanking()
    {
        audioManager.PlayBoton();
        // Tutorial path: moves the ranking button back into the menu, re-enables the menu camera,
        // hides the tutorial canvas and its hand mano3, then loads the ranking.
        if(!Utils.TutoMenuFinalizado(menuManager.config.Aux2)){
			uiMenu.canvasTuto.GetComponent<TutoMenuScript>().ponerBtnRankingEnMenu();
			uiMenu.enableCamaraMenu();
			uiMenu.canvasTuto.gameObject.SetActive(false);	
			menuManager.UIMenu.canvasTuto.GetComponent<TutoMenuScript>().mano3.SetActive(false);
			menuManager.MostrarRanking();
		}

		Utils.tiempoRestanteStr(menuManager.getHoraServidor(), DateTime.Parse(menuManager.config.FechaFinLiga));

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "Ranking"},
		});

		// Server time minus the league end date parsed from config.FechaFinLiga; the difference is
		// positive once the league has ended.
		TimeSpan ts = menuManager.getHoraServidor() - DateTime.Parse(menuManager.config.FechaFinLiga);

		// Any nonzero difference, before or after the end date, sends the reward request; only an
		// exact match skips it.
		if(ts.TotalMilliseconds != 0)
		{
			Usuario user = new Usuario();
			user.UsuarioID = menuManager.usr.UsuarioID;
			user.ClaveUnica = menuManager.usr.ClaveUnica;
			// The hash is built from the concatenated UsuarioID and ClaveUnica, the same two
			// values sent in the JSON.
			user.Hash = Utils.CrearHash(user.UsuarioID + user.ClaveUnica);
			string json = LitJson.JsonMapper.ToJson (user);

			phpManager.GetRecompensaLiga(json);
		}
    }

    public void CerrarPopupRanking()
    {
        audioManager.PlayCerrarPopup();
        if(Utils.TutoMenuFinalizado(menuManager.config.Aux2))
        	uiMenu.CerrarPopupRanking();
		else
			uiMenu.CerrarPopupRankingTuto();
    }

    public void MostrarPopupRankingGeneral()
    {
        audioManager.PlayBoton();

		Analytics.CustomEvent("Popup", new Dictionary<string, object>
		{
			{ "popup", "RankingGeneral"},
		});

        uiMenu.MostrarPopupRankingGeneral();
        menuManager.MostrarRankingGeneral();
    }

    public void CerrarPopupRankingGeneral()
    {
        audioManager.PlayCerrarPopup();
        uiMenu.CerrarPopupRankingGeneral();
    }

    /// <summary>
    /// Starts matchmaking only when energy is above zero; zero or less opens the energy popup
    /// instead.
    /// </summary>
    public void EmpezarPartida()
    {
        audioManager.PlayBoton();
		Analytics.CustomEvent("Jugar", new Dictionary<string, object>
		{
			{ "energia", menuManager.config.Energia}
		});
	

        if(menuManager.config.Energia > 0)
        {
            // Primero el jugador tiene que seleccionar un personaje para empezar a jugar...
            menuManager.SetearPersonaje();
		    Usuario user = new Usuario();
		    user.UsuarioID = menuManager.usr.UsuarioID;
            user.Planetas = menuManager.usr.Planetas;
            // Hash covers UsuarioID concatenated with Planetas, matching the fields serialized for
            // the request.
            user.Hash = Utils.CrearHash(user.UsuarioID + user.Planetas);
            string json = LitJson.JsonMapper.ToJson (user);

			// The pre-match screen, match camera and searching-rival effect are set up before the
			// request, so the player sees the search while phpManager waits for the server.
			uiMenu.prepararPreMatch();
			uiMenu.enableCamaraMatch();
			uiMenu.EfectoBuscandoRival();
			// The tutorial uses its own matchmaking request through ObtenerPartidaTuto.
			if(Utils.TutoMenuFinalizado(menuManager.config.Aux2))
				phpManager.ObtenerPartida(json);
			else
            	phpManager.ObtenerPartidaTuto(json);
        }
        else
        {
            // mostrar popup energia estatico indicar que no dispone de energia
        	Analytics.CustomEvent("EnergiaTerminada");
            MostrarPopupEnergia();
        }
    }

    public void SalirDelJuego()
    {
        Application.Quit();
    }

    public void ComprarEnergia()
    {

		// Energy and gems are logged before menuManager.ComprarEnergia runs, so they record the
		// values at the moment of the click.
		Analytics.CustomEvent("ComprarEnergiaConGemas", new Dictionary<string, object>
		{
			{ "energia", menuManager.config.Energia},
			{ "gemas", menuManager.usr.Gemas}
		});

	    audioManager.PlayBoton();
        menuManager.ComprarEnergia();
    }

    public void ClickNextBanderas()
    {
        audioManager.PlayBoton();
        // Direction is passed as the literal "NEXT" or "PREV" string that NavegarBanderas
        // receives.
        menuManager.NavegarBanderas("NEXT");
    }

    public void ClickPrevBanderas()
    {
        audioManager.PlayBoton();
        menuManager.NavegarBanderas("PREV");
    }

    public void Comprar2500Gemas()
    {

		// The purchase event is logged on the button press, before IAPManager reports any outcome,
		// so it counts attempts rather than completed purchases.
		Analytics.CustomEvent("Compra", new Dictionary<string, object>
		{
			{ "gemas", 2500},
		});

		audioManager.PlayBoton();
        IAPManager.instance.Buy2500Gemas();
    }

    public void Comprar8000Gemas()
    {
		
		Analytics.CustomEvent("Compra", new Dictionary<string, object>
		{
			{ "gemas", 8000},
		});
		
		audioManager.PlayBoton();
        IAPManager.instance.Buy8000Gemas();
	}

    public void Comprar30000Gemas()
    {

		Analytics.CustomEvent("Compra", new Dictionary<string, object>
		{
			{ "gemas", 30000},
		});
		
		audioManager.PlayBoton();
        IAPManager.instance.Buy30000Gemas();
    }

    public void Comprar170000Gemas()
    {	

		Analytics.CustomEvent("Compra", new Dictionary<string, object>
		{
			{ "gemas", 170000},
		});
		
		audioManager.PlayBoton();
        IAPManager.instance.Buy170000Gemas();
    }

    /// <summary>
    /// Equips the gift first, then closes the popup through CerrarRegalo.
    /// </summary>
    public void EquiparRegalo()
    {
        audioManager.PlayBoton();
        menuManager.Equipar();
        
		CerrarRegalo();
    }

    public void CerrarRegalo()
    {
        // Plays the closed animation, closes the gift popup matching the tutorial state, then
        // clears RegaloScript.abierto so the gift reads as closed the next time it is shown.
        uiMenu.popup_regalo.GetComponent<Animator>().Play("regalo_cerrado");
        if(Utils.TutoMenuFinalizado(menuManager.config.Aux2))
        	uiMenu.CerrarPopupRegalo();
		else
			uiMenu.CerrarPopupPrimerRegalo();
    	
		uiMenu.popup_regalo.GetComponent<RegaloScript>().abierto = false;
        
    }

    /// <summary>
    /// The background is disabled before the interval ad is requested through publiGoogle.
    /// </summary>
    public void VerVideoPorGemas()
    {	

		Analytics.CustomEvent("PubliPorGemas3H");

        audioManager.PlayBoton();

        // Desactivar fondo
        uiMenu.DesactivarFondo();
        
		publiGoogle.MostrarPubliIntervalo();
    }

    public void GoToRankingGeneral()
    {	

		Analytics.CustomEvent("Síguenos", new Dictionary<string, object>
		{
			{ "Boton", "Ranking Mundial"},
		});
		
		Application.OpenURL(Utils.URL_WORLDRANKING);
    }

    public void GoToFacebook()
    {		
		Analytics.CustomEvent("Síguenos", new Dictionary<string, object>
		{
			{ "Boton", "Facebook"},
		});
		
		Application.OpenURL(Utils.URL_FACEBOOK);
    }

    public void GoToTwitter()
    {	

		Analytics.CustomEvent("Síguenos", new Dictionary<string, object>
		{
			{ "Boton", "Twitter"},
		});
		
		Application.OpenURL(Utils.URL_TWITTER);
    }

    public void GoToInstagram()
    {	

		Analytics.CustomEvent("Síguenos", new Dictionary<string, object>
		{
			{ "Boton", "Instagram"},
		});
		
		Application.OpenURL(Utils.URL_INSTAGRAM);
    }

    /// <summary>
    /// On Android and iOS the store page opens and a "Rate" event records the OS; on any platform
    /// the vote button is hidden and the reward is still scheduled.
    /// </summary>
    public void GoToRate()
    {
        if (Application.platform == RuntimePlatform.Android) 
		{

			Analytics.CustomEvent("Rate", new Dictionary<string, object>
			{
				{ "OS", "Android"},
			});
			
			Application.OpenURL(Utils.URL_MARKET_ANDROID);
        } 
		else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{

			Analytics.CustomEvent("Rate", new Dictionary<string, object>
			{
				{ "OS", "IOS"},
			});

			Application.OpenURL(Utils.URL_RATE_IOS);
        }

        uiMenu.OcultarBtnVotar();
        // Invoke looks up RecompensaValorar by its name string, so renaming that method stops the
        // reward without an error; it runs 2 seconds later.
        Invoke("RecompensaValorar", 2.0F);
        
    }

    void RecompensaValorar(){
        menuManager.RecompensaPorValorar();
    }


    /// <summary>
    /// Only shows the character popup; the purchase itself happens in OkObtenerPersonaje.
    /// </summary>
    public void ObtenerPersonaje()
    {
        uiMenu.MostrarPopupPersonaje();
    }


    public void OkObtenerPersonaje()
    {
        menuManager.ComprarPersonaje();
    }



}
