/*
 * Routes button actions to the shared managers. Ads go through publiGoogle or the Unity Ads SDK,
 * board restarts go to juego, click sounds go to audio, and scene loads and quitting use Unity's
 * Application API. Rewarded-video outcomes arrive later in HandleShowResult, which logs an
 * analytics event and tells juego whether the gems were earned.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Analytics.Experimental;
using UnityEngine.Events;

public class BotonesController : MonoBehaviour {

	public UIManager uimanager;
	public  AudioManager audio;
	public JuegoManager juego;
	public PubliGoogle publiGoogle;

	string gameId = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Placement id passed to Advertisement.Show by ShowRewardedVideo.
	/// </summary>
	string placementId = "videoGemasPostPartidaAndroid";

	public void Start () {
	}

	public void MostrarPubliPorGemas(){
		// The ready check asks publiGoogle, which shows the ad. The click sound and event only
		// fire when an ad is available.
		if (publiGoogle.PubliPostPartidaCargada())
		{
			Analytics.CustomEvent("PubliFinPartida");
			audio.PlayBoton();
			publiGoogle.MostrarPubliPostPartida();
		}

	}

	/// <summary>
	/// HandleShowResult is registered as the callback before showing, so the outcome reaches juego
	/// only after the video closes.
	/// </summary>
	private void ShowRewardedVideo () {
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show(placementId, options);
	}

	private void HandleShowResult (ShowResult result) {
		// Only a finished video passes true to juego.videoPorGemasVisto. Skipped and failed both
		// pass false and differ only in the analytics error text. Any other result sends nothing.
		if(result == ShowResult.Finished) {
			//Se envía el evento correspondiente
			Analytics.CustomEvent("Publi",new Dictionary<string, object>(){{"completa",true},{"error",""}});

			juego.videoPorGemasVisto(true);
		}
		else if(result == ShowResult.Skipped) {
			//Se envía el evento correspondiente
			Analytics.CustomEvent("Publi",new Dictionary<string, object>(){{"completa",false},{"error","cancelado"}});

			juego.videoPorGemasVisto(false);
		}
		else if(result == ShowResult.Failed) {
			//Se envía el evento correspondiente
			Analytics.CustomEvent("Publi",new Dictionary<string, object>(){{"completa",false},{"error","fallo al reproducir"}});

			juego.videoPorGemasVisto(false);
		}
	}

	/// <summary>
	/// Same effect as reiniciarTablero below, since both forward to juego.
	/// </summary>
	public void EmpezarPartida(){
		juego.reiniciarTablero ();
	}
	
 	public void SalirDelJuego(){
		Application.Quit ();
	}


	/// <summary>
	/// Plays the click sound before loading the scene. irAlMenuPrincipal is the version without
	/// sound.
	/// </summary>
	public void VolverAlMenuPrincipal(){
		audio.PlayBoton ();
		irAlMenuPrincipal ();
	}

	public void irAlMenuPrincipal(){
		Application.LoadLevel ("MenuPrincipal");
	}

	public void reiniciarTablero(){
		juego.reiniciarTablero ();
	}

}
