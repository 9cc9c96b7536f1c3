/*
 * Sends the menu's requests to the server and hands each answer back to a matching Respuesta
 * method on menuPPL. Most public methods count the request in peticionesLanzadas and then start a
 * coroutine that POSTs the caller's string as the single form field "datos" to a PHP script. Each
 * coroutine builds its URL with getURL, yields on the WWW request, then passes on either the
 * response body or an empty string on error. The loading indicator follows peticionesLanzadas, so
 * each increment must be matched by one decrement when its request finishes. The IAP, gem and
 * background-ranking requests never touch the counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PHPMenuManager : MonoBehaviour {

	const string sKy = "YOUR_KEY_HERE" ;
	const string sIV = "YOUR_IV_HERE" ;

	/// <summary>
	/// Receives every response and the loading count. It must be set before any request is made,
	/// since GestionProcesos and every coroutine call into it without a null check.
	/// </summary>
	public MenuPrincipalManager menuPPL ;
	/// <summary>
	/// Number of counted requests still in flight. It rises by one when a counted request starts
	/// and falls by one when it completes, so two overlapping ranking calls give 1, 2, 1, 0.
	/// </summary>
	public int peticionesLanzadas = 0;

	/// <summary>
	/// Adjusts the in-flight count by n (+1 on start, -1 on completion) and at once pushes the new
	/// total to the menu, so it can show or hide its loading state.
	/// </summary>
	void GestionProcesos(int n){
		peticionesLanzadas += n;
		menuPPL.mostrarCargando(peticionesLanzadas);
	}

	/// <summary>
	/// Builds the endpoint by putting the PHP script name in place of the "$var$" token in the base
	/// URL from Utils.PostDataURLAndroid; for example "getpartida.php" replaces that token.
	/// </summary>
	string getURL(string phpFile){
		return Utils.PostDataURLAndroid().Replace("$var$",phpFile) ;
	}

	// llama al server y le pide una partida tutorial asociada a la cuenta
	public void ObtenerPartidaTuto(string data){
		GestionProcesos(1);
		StartCoroutine(doObtenerPartidaTuto(data));
	}

	/// <summary>
	/// The caller has already counted this request, so each branch below must decrement exactly
	/// once or the loading count never returns to zero.
	/// </summary>
	IEnumerator doObtenerPartidaTuto(string data){

		string postURL = getURL("getpartidatuto.php");

		WWWForm form_data = new WWWForm();
		// The payload is URL-escaped and sent as the only field, "datos"; the form's own headers
		// travel with the raw body so it goes out as a form post.
		form_data.AddField("datos", WWW.EscapeURL(data));
		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
		WWW data_post = new WWW(postURL, rawData, headers);

		// Suspends the coroutine until the request finishes or fails; nothing below runs before
		// then.
		yield return data_post;

		// On failure the callback still fires, with an empty string, so the menu gets one answer
		// per request and must treat "" as the error case.
		if(data_post.error != null)
		{
			menuPPL.RespuestaObtenerPartida("");
			// Here the count is decremented after the callback, so RespuestaObtenerPartida runs
			// while the loading count still includes this request.
			GestionProcesos(-1);	
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaObtenerPartida(data_post.text);
			GestionProcesos(-1);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}

	// llama al server y le pide la ultima partida asociada a la cuenta
	public void ObtenerPartida(string data){
		GestionProcesos(1);
		StartCoroutine(doObtenerPartida(data));
	}

	/// <summary>
	/// Same flow as doObtenerPartidaTuto but against getpartida.php, and it reports through the
	/// same RespuestaObtenerPartida callback, which receives nothing but the response text.
	/// </summary>
	IEnumerator doObtenerPartida(string data){

		string postURL = getURL("getpartida.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));
		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
		WWW data_post = new WWW(postURL, rawData, headers);

		yield return data_post;

		if(data_post.error != null)
		{
			menuPPL.RespuestaObtenerPartida("");
			GestionProcesos(-1);	
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaObtenerPartida(data_post.text);
			GestionProcesos(-1);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}

	//guarda en el servidor la partida pasada por parámetro
	public void ReportarPartida(string data){
		Debug.Log("REPORT: "+data);
		GestionProcesos(1);
		StartCoroutine(doReportarPartida(data));
	}

	IEnumerator doReportarPartida(string data){

		string postURL = getURL("reportpartida.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;

		Debug.Log("REPORTANDO PARTIDA 1: "+data);

		WWW data_post = new WWW(postURL, rawData, headers);

		yield return data_post;

		// Decremented before the branch, so the loading count already leaves out this request when
		// RespuestaReportarPartida runs; the purchase and ranking coroutines below keep this order
		// too.
		GestionProcesos(-1);	


		if(data_post.error != null)
		{
			menuPPL.RespuestaReportarPartida("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			Debug.Log("RESPUESTA REPORTANDO PARTIDA 1: " + data_post.text);
			menuPPL.RespuestaReportarPartida(data_post.text);
			Debug.Log("PHP Retorno: " + data_post.text);
		}

	}


	//hace la compra de la energia ilimitada
	public void ComprarEnergia(string data){
		GestionProcesos(1);	
		StartCoroutine(doComprarEnergia(data));
	}

	IEnumerator doComprarEnergia(string data){

		string postURL = getURL("comprarenergia.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;

		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaComprarEnergia("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaComprarEnergia(data_post.text);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}


	// compra legendario
	public void ComprarLegendario(string data){
		GestionProcesos(1);	
		StartCoroutine(doComprarLegendario(data));
	}

	IEnumerator doComprarLegendario(string data){

		string postURL = getURL("comprarlegendario.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
	
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaComprarLegendario("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaComprarLegendario(data_post.text);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}


	// compra personaje
	public void ComprarPersonaje(string data){
		GestionProcesos(1);	
		StartCoroutine(doComprarPersonaje(data));
	}

	IEnumerator doComprarPersonaje(string data){

		string postURL = getURL("comprarpersonaje.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
	
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaComprarPersonaje("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaComprarPersonaje(data_post.text);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}


	// compra regalo
	public void ComprarRegalo(string data){

		GestionProcesos(1);
		StartCoroutine(doComprarRegalo(data));

	}

	IEnumerator doComprarRegalo(string data){

		string postURL = getURL("comprarregalo.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
	
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);
		if(data_post.error != null)
		{
			menuPPL.RespuestaComprarRegalo("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			menuPPL.RespuestaComprarRegalo(data_post.text);
			Debug.Log("PHP Retorno: " + data_post.text);
		}
	}


	// Reporta una compra IAP
	public void ReportarCompraIAP(string data){
		// Not counted in peticionesLanzadas, so an IAP report runs without changing the loading
		// count.
		StartCoroutine(doReportarCompraIAP(data));
	}

	IEnumerator doReportarCompraIAP(string data){

		string postURL = getURL("reportiap.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;

		WWW data_post = new WWW(postURL, rawData, headers);

		yield return data_post;

		if(data_post.error != null)
		{
			menuPPL.RespuestaReportarCompraIAP("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{

			menuPPL.RespuestaReportarCompraIAP(data_post.text);
			Debug.Log("PHP Retorno ReportarCompraIAP: " + data_post.text);

		}
	}


	// Reporta Gemas
	public void ReportarGemas(string data,string tipo){
		// tipo is not sent to the server; it only chooses which menu callback gets the answer in
		// doReportarGemas.
		StartCoroutine(doReportarGemas(data,tipo));
	}

	IEnumerator doReportarGemas(string data,string tipo){


		string postURL = getURL("reportgemas.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;

		WWW data_post = new WWW(postURL, rawData, headers);

		yield return data_post;


		if(data_post.error != null)
		{
			// Compared against the Utils constants; any tipo that matches neither, including null,
			// falls through to RespuestaReportarGemasIntervalo.
			if (Utils.REPORT_GEMAS_PARTIDA.Equals(tipo)) {
				menuPPL.RespuestaReportarGemas ("");
			} else if (Utils.REPORT_GEMAS_VALORAR.Equals(tipo)) {
				menuPPL.RespuestaReportarGemasValorar("");
			} else {
				menuPPL.RespuestaReportarGemasIntervalo("");
			}
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{

			if (Utils.REPORT_GEMAS_PARTIDA.Equals(tipo)) {
				menuPPL.RespuestaReportarGemas(data_post.text);
			} else if (Utils.REPORT_GEMAS_VALORAR.Equals(tipo)) {
				menuPPL.RespuestaReportarGemasValorar(data_post.text);
			} else {
				menuPPL.RespuestaReportarGemasIntervalo(data_post.text);
			}
			Debug.Log("PHP Retorno ReportarGemas: " + data_post.text);

		}
	}

	// obtener ranking de la liga
	public void ObtenerRanking(string data){
		GestionProcesos(1);	
		StartCoroutine(doObtenerRanking(data));
	}

	IEnumerator doObtenerRanking(string data){

		string postURL = getURL("getranking.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
	
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);	
		// This request and the general-ranking ones log nothing on failure; only the empty-string
		// callback signals it.
		if(data_post.error != null)
		{
			menuPPL.RespuestaObtenerRanking("");
		}else{
			menuPPL.RespuestaObtenerRanking(data_post.text);
		}
	}


	// obtener fechas ligas 
	public void GetFechasLigas(){
		GestionProcesos(1);	
		StartCoroutine(doGetFechasLigas());
	}

	IEnumerator doGetFechasLigas(){

		string postURL = getURL("getfechasligas.php");

		// A plain request with no body: the league dates call sends no account data, unlike every
		// other call here.
		WWW data_post = new WWW(postURL);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaGetFechasLigas("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			Debug.Log("PHP Retorno: " + data_post.text);
			menuPPL.RespuestaGetFechasLigas(data_post.text);
		}

	}

	// obtener la recompensa de la liga
	public void GetRecompensaLiga(string data){

		GestionProcesos(1);	
		StartCoroutine(doGetRecompensaLiga(data));
	}

	IEnumerator doGetRecompensaLiga(string data){

		string postURL = getURL("getrecompensaliga.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;

		WWW data_post = new WWW(postURL,rawData,headers);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaGetRecompensaLiga("");
			Debug.Log("Error llamando al PHP: " + data_post.error );
		}else{
			Debug.Log("PHP Retorno: " + data_post.text);
			menuPPL.RespuestaGetRecompensaLiga(data_post.text);
		}

	}

	// obtener ranking general background sin puntero
	public void ObtenerRankingGeneralBG(string data){
		// Uses the same getrankinggeneral.php endpoint as ObtenerRankingGeneral, but leaves the
		// loading count alone and answers through a separate callback.
		StartCoroutine(doObtenerRankingGeneralBG(data));
	}

	IEnumerator doObtenerRankingGeneralBG(string data){

		string postURL = getURL("getrankinggeneral.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		if(data_post.error != null)
		{
			menuPPL.RespuestaObtenerRankingGeneralBG("");
		}else{
			menuPPL.RespuestaObtenerRankingGeneralBG(data_post.text);
		}
	}


	// obtener ranking general con puntero
	public void ObtenerRankingGeneral(string data){
		GestionProcesos(1);	
		StartCoroutine(doObtenerRankingGeneral(data));
	}

	IEnumerator doObtenerRankingGeneral(string data){

		string postURL = getURL("getrankinggeneral.php");

		WWWForm form_data = new WWWForm();
		form_data.AddField("datos", WWW.EscapeURL(data));

		Dictionary<string, string> headers = form_data.headers;
		byte[] rawData = form_data.data;
	
		WWW data_post = new WWW(postURL, rawData, headers);
		yield return data_post;

		GestionProcesos(-1);	
		if(data_post.error != null)
		{
			menuPPL.RespuestaObtenerRankingGeneral("");
		}else{
			menuPPL.RespuestaObtenerRankingGeneral(data_post.text);
		}
	}



}
