/*
 * Drives the main menu of a word-game client: it loads the saved user, config and last match from
 * PlayerPrefs, settles the last match's result into the user's counters, and keeps energy, ranking
 * and video timers running once a second. Requests go out through the php field, and the matching
 * Respuesta* methods handle the server's string replies. Those replies update the shared usr and
 * config objects and tell UIMenu what to show. Gem changes always go through GemasUpDown, which
 * saves the new total at once and then animates the shown number toward it. Purchases keep the
 * pending Compra in a field that the later reply reads back.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

using UnityEngine.UI;

public class MenuPrincipalManager : MonoBehaviour
{
	public UIMenuManager UIMenu;
	public PHPMenuManager php;
	
	public Usuario usr;
	public InfoInicial info;
	
	public Configuracion config;
	/// <summary>
	/// Match saved by the game scene and parsed in Start; it is read again when reporting it and
	/// when applying its gems.
	/// </summary>
	Partida ultimaPartida;
	/// <summary>
	/// Target value of the gem counter animation; moves by each GemasUpDown amount and is lowered
	/// in Start by rewards not yet claimed.
	/// </summary>
	int limiteAumentoGemas;
	/// <summary>
	/// Value currently shown by the gem counter, stepped toward limiteAumentoGemas by
	/// EfectoGemasUpDown.
	/// </summary>
	int aumentoGemas;
	/// <summary>
	/// Raw JSON of the last match, kept so it can be resent unchanged when the match was not yet
	/// reported.
	/// </summary>
	string strUltimaPartida = "";
	/// <summary>
	/// Purchase built by a Comprar* method and read back by its Respuesta* handler and by Equipar,
	/// so only the most recent request is remembered.
	/// </summary>
	Compra compra;
	
	/// <summary>
	/// Pending reward popups encoded as a sum: a league reward adds 2 and a daily reward adds 1, so
	/// 3 means both are waiting.
	/// </summary>
	int numRecompensa;
	
		
	public string accionBtnInfo;
	
	/// <summary>
	/// Minutes the server clock is ahead of the device clock (negative when behind), used by
	/// getHoraServidor.
	/// </summary>
	public double diferenciahoraria;
	
	/// <summary>
	/// User IDs shown in the general top ten, refilled on every general ranking reply.
	/// </summary>
	public List<string> top10 = new List<string>();
	
	public Compra ultimaCompra;
	
	/// <summary>
	/// Set by updateBotonLiga so that the next ranking reply only refreshes the league button and
	/// skips the popup texts.
	/// </summary>
	bool soloUpdateBotonLiga = false;
	
	public Partida partidaDescargada;
	
	void Start () {
		config = ConfigManager.CargarConfig();
		
		Input.multiTouchEnabled = false;
		
		UIMenu.enableCamaraMenu();
		
		SetIdioma(config.Idioma);
		
		string json = PlayerPrefs.GetString("Usuario", "");
		if (json.Length>0) {
			usr = JsonMapper.ToObject<Usuario> (json);
		}
		
		// Both counter values start at the saved total, so no animation runs until a change is
		// made.
		limiteAumentoGemas = Convert.ToInt32(usr.Gemas);
		aumentoGemas = limiteAumentoGemas;
		
		string jsonInfo = PlayerPrefs.GetString("Info", "");
		if (jsonInfo.Length>0) {
			info = JsonMapper.ToObject<InfoInicial> (jsonInfo);
		}
		
		
		// Any saved match is settled here, whether or not the earlier report reached the server;
		// the saved string is cleared only by an OK reply.
		strUltimaPartida = PlayerPrefs.GetString("UltimaPartida", "");
		if (strUltimaPartida.Length>0) {
			ultimaPartida = JsonMapper.ToObject<Partida> (strUltimaPartida);
			// A finished draw adds one to Empates. A finished win adds one planet, capped at 99,
			// and one victory. A loss, or any unfinished match, removes one planet and adds one
			// defeat.
			if ("true".Equals(ultimaPartida.Finalizada)) {
				if ("*EMPATE*".Equals(ultimaPartida.Ganador)) {
					usr.Empates = ""+(Convert.ToInt32(usr.Empates)+1);
				}
				else {
					if (usr.UsuarioID.Equals(ultimaPartida.Ganador)) {
						usr.Planetas = ""+(Convert.ToInt32(usr.Planetas) + 1);
						if (Convert.ToInt32(usr.Planetas)>99) {
							usr.Planetas = "99";
						}
						usr.Victorias = ""+(Convert.ToInt32(usr.Victorias)+1);
					}
					else {
						usr.Planetas = ""+(Convert.ToInt32(usr.Planetas) - 1);
						// The floor check compares text, which works because a single decrement
						// from 0 gives exactly "-1".
						if (usr.Planetas.Equals("-1")) {
							usr.Planetas = "0";
						}
						usr.Derrotas = ""+(Convert.ToInt32(usr.Derrotas)+1);
					}
				}
			}
			else {
				usr.Planetas = ""+(Convert.ToInt32(usr.Planetas) - 1);
				if (usr.Planetas.Equals("-1")) {
					usr.Planetas = "0";
				}
				usr.Derrotas = ""+(Convert.ToInt32(usr.Derrotas)+1);
			}
			
			GuardarUsuario();
			
			php.GetFechasLigas();
			
			// The previous match is reported only after the game tutorial is done; the saved
			// string stays in PlayerPrefs until then.
			if (Utils.TutoJuegoFinalizado(config.Aux1)) {
				Invoke("GestionReportarPartidaAnteriro", 0);
			}
		}
		
		GameObject.Find("ContenedorBanderas").GetComponent<PopupBanderasController>().CargarPagina(0);
		
		if (config.Aux7) {
			UIMenu.OcultarBtnVotar();
		}
		
		UIMenu.ponerBanderaEnBoton(usr.Bandera);
		
		UIMenu.SetearTextPorDefecto();
		UIMenu.btn_obtener.SetActive(false);
		
		UIMenu.CerrarPopupOptionsSinActivarBotones();
		UIMenu.CerrarPopupUsuarioSinActivarBotones();
		UIMenu.CerrarPopupInfoSinActivarBotones();
		UIMenu.CerrarPopupEnergiaSinActivarBotones();
		UIMenu.CerrarPopupCompraSinActivarBotones();
		UIMenu.CerrarPopupRegaloSinActivarBotones();
		UIMenu.CerrarPopupBanderasSinActivarBotones();
		UIMenu.CerrarPopupRankingSinActivarBotones();
		UIMenu.CerrarPopupRankingGeneralSinActivarBotones();
		
		UIMenu.CerrarPopupPowerupSinActivarBotones();
		UIMenu.CerrarPopupPersonajeSinActivarBotones();
		
		// Pending in-app purchases are resent only when no reward popup is waiting; otherwise the
		// reward popup is left open.
		if ("0".Equals(usr.RecompensaLiga) && "0".Equals(usr.Recompensa)) {
			UIMenu.CerrarPopupRecompensaSinActivarBotones();
			
			ComprobarReportarCompras();
		}
		
		// The unclaimed reward amounts are taken off usr.Gemas and the animation target so that
		// the total shown excludes them. For example, 500 gems with a league reward of 100 shows a
		// target of 400. The user is not saved after this step.
		if (!"0".Equals(usr.RecompensaLiga)) {
			numRecompensa +=2;
			
			usr.Gemas = ""+(Convert.ToInt32(usr.Gemas) - Convert.ToInt32(usr.RecompensaLiga));
			limiteAumentoGemas = Convert.ToInt32(usr.Gemas);
		}
		if (!"0".Equals(usr.Recompensa)) {
			numRecompensa++;
			
			usr.Gemas = ""+(Convert.ToInt32(usr.Gemas) - Convert.ToInt32(usr.Recompensa));
			limiteAumentoGemas = Convert.ToInt32(usr.Gemas);
		}
		
		// Reward popups wait until the menu tutorial has been completed.
		if (Utils.TutoMenuFinalizado(config.Aux2)) {
			MostrarRecompensas();
		}
		
		php.GetFechasLigas();
		
		UIMenu.MostrarUserInfo(usr);
		
		CalcularEnergia();
		
		if (Utils.tiempoRestanteStr(config.HoraIntervalo).Length>0) {
			UIMenu.DesactivarBtnVerVideoGemas();
		} 
		
		// Every second timerSegundo refreshes the energy, ranking and video countdowns.
		InvokeRepeating("timerSegundo", 1.0F, 1.0f);
		
		if (!Utils.TutoMenuFinalizado(config.Aux2)) {
			Invoke("MostrarTuto", 1.5f);
		}
		
		Invoke("EfectoBtnRegalo", 1.5f);
		
		Invoke("MostrarRankingGeneralBG", 1.5f);
		
	}
	
	/// <summary>
	/// Wobbles the gift button only once the balance is above the gift price; called again when a gem
	/// animation settles, so it follows the new total.
	/// </summary>
	public void EfectoBtnRegalo() {
		
		if (int.Parse(usr.Gemas) > Utils.PRECIO_REGALO) {
			UIMenu.EfectoBotonRegalo("btn_boing");
		}
		else {
			UIMenu.EfectoBotonRegalo("Normal");
		}
	}
	
	/// <summary>
	/// Opens the tutorial canvas on the menu camera, hides the character selector, and advances the
	/// tutorial to its next step.
	/// </summary>
	public void MostrarTuto() {
		UIMenu.canvasTuto.gameObject.SetActive(true);
		UIMenu.enableCamaraMenu();
		
		UIMenu.selector.Ocultar();
		
		UIMenu.canvasTuto.GetComponent<TutoMenuScript>().BtnSiguienteTuto();
	}

	/// <summary>
	/// When the match is already marked as reported, only its gem total is sent, signed with a hash
	/// of user ID, match gems and current gems. Otherwise the stored match JSON is sent as it is.
	/// Tiempos carries the platform and a two-letter language code.
	/// </summary>
	public void GestionReportarPartidaAnteriro() {
		if ("true".Equals(ultimaPartida.Reportada)) {
			
			Partida partidaReport = new Partida();
			partidaReport.TotalGemas = ultimaPartida.TotalGemas;
			partidaReport.Gemas = usr.Gemas;
			partidaReport.UsuarioID = usr.UsuarioID;
			
			partidaReport.Bandera = usr.Bandera;
			partidaReport.Personaje = usr.Personaje;
			partidaReport.Nick = usr.Nick;
			
			string idioma = "EN";
			if (config.Idioma == Utils.IDIOMA_ESPANYOL) {
				idioma = "ES";
			}
			
			partidaReport.Tiempos = "Android;"+idioma;
			
			partidaReport.Hash = Utils.CrearHash(partidaReport.UsuarioID+partidaReport.TotalGemas+partidaReport.Gemas);
			php.ReportarGemas(JsonMapper.ToJson(partidaReport), Utils.REPORT_GEMAS_PARTIDA);
		} else {
			php.ReportarPartida(strUltimaPartida);	
		}
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Shows one popup per call. With 1 it shows the daily reward. With 2 or 3 it shows the league
	/// reward first and subtracts 2, so a 3 leaves the daily reward for the next call.
	/// </summary>
	public void MostrarRecompensas() {
		if (numRecompensa==1) {
			UIMenu.audio.Play("recompensa");
			numRecompensa--;
			UIMenu.MostrarPopupRecompensaDiaria(usr.Recompensa);
		}
		else if (numRecompensa>1) {
			UIMenu.audio.Play("recompensa");
			numRecompensa-=2;
			UIMenu.MostrarPopupRecompensaLiga(usr.RecompensaLiga);
		}
	}
	
	/// <summary>
	/// The target moves from its previous target, not from usr.Gemas, so back-to-back changes add
	/// up. The new total is saved before the animation starts, and the animation runs every 0.03
	/// seconds from the current balance.
	/// </summary>
	public void GemasUpDown(int cantidad, bool mostrarGemasFly) {
		aumentoGemas = int.Parse(usr.Gemas);
		limiteAumentoGemas = limiteAumentoGemas+cantidad;
		if (mostrarGemasFly) {
			foreach (GameObject obj in UIMenu.gemasEfectoFly) {
				obj.GetComponent<EfectoGemasFly>().Empezar();
			}
		}
		UIMenu.audio.Play("monedas");
		
		InvokeRepeating("EfectoGemasUpDown", 0.03f, 0.03f);
		
		usr.Gemas = ""+limiteAumentoGemas;
		GuardarUsuario();
	}
	
	
	/// <summary>
	/// Every step size is smaller than the gap that selects it (60561 for gaps above 100000, 1561
	/// above 2500, 561 above 1000, 56 above 100, else 1), so the counter never overshoots. For
	/// example, going from 0 to 3000 passes through 1561, 2122, 2178 and so on until it lands on
	/// 3000 exactly.
	/// </summary>
	void EfectoGemasUpDown() {
		
		if (aumentoGemas < limiteAumentoGemas) {
			
			if (limiteAumentoGemas-aumentoGemas > 100000) {
				aumentoGemas = aumentoGemas + 60561;
			}
			else if (limiteAumentoGemas-aumentoGemas > 2500) {
				aumentoGemas = aumentoGemas + 1561;
			}
			else if (limiteAumentoGemas-aumentoGemas > 1000) {
				aumentoGemas = aumentoGemas + 561;
			}
			else if (limiteAumentoGemas-aumentoGemas > 100) {
				aumentoGemas = aumentoGemas + 56;
			}
			else {
				aumentoGemas++;
			}
		}
		
		if (aumentoGemas > limiteAumentoGemas) {
			if (aumentoGemas-limiteAumentoGemas > 100000) {
				aumentoGemas = aumentoGemas - 60561;
			}
			else if (aumentoGemas-limiteAumentoGemas > 2500) {
				aumentoGemas = aumentoGemas - 1561;
			}
			else if (aumentoGemas-limiteAumentoGemas > 1000) {
				aumentoGemas = aumentoGemas - 561;
			}
			else if (aumentoGemas-limiteAumentoGemas > 100) {
				aumentoGemas = aumentoGemas - 56;
			}
			else {
				aumentoGemas--;
			}
		}
		
		
		// Once the target is reached, the repeating call stops and the gift button effect is
		// checked against the new balance.
		if (aumentoGemas == limiteAumentoGemas) {
			CancelInvoke("EfectoGemasUpDown");
			
			EfectoBtnRegalo();
		}
		
		UIMenu.refrescarAumentoGemas(aumentoGemas.ToString());
	}
	
	/// <summary>
	/// Energy is computed from wall-clock times, so it is recomputed whenever the app regains
	/// focus.
	/// </summary>
	public void OnApplicationFocus( bool focusStatus ) {
		
		if( focusStatus ) {
			CalcularEnergia();
		}
	}
	
	public void GuardarConfig() {
		ConfigManager.GuardarConfig(config);
	}
	
	/// <summary>
	/// The user is stored as JSON under the same key that Start reads.
	/// </summary>
	public void GuardarUsuario() {
		string json = JsonMapper.ToJson(usr);
		PlayerPrefs.SetString("Usuario", json);
	}
	
	/// <summary>
	/// Loads the language table before choosing the language index.
	/// </summary>
	public void SetIdioma(int i) {
		LM.LoadLanguagesFile("Languages");
		LM.setIdioma(i);
	}
	
	public void SetearTextPorDefecto() {
		UIMenu.SetearTextPorDefecto();
	}
	
	public void MostrarRanking() {
		Usuario userInfo = new Usuario();
		userInfo.UsuarioID = usr.UsuarioID;
		userInfo.Hash = Utils.CrearHash(userInfo.UsuarioID);
		php.ObtenerRanking(JsonMapper.ToJson(userInfo));	
	}
	
	/// <summary>
	/// Returns at most maxLength leading characters, taking the absolute value of a negative
	/// length. For example, Left("planeta", -3) gives "pla". Null or empty input is returned
	/// unchanged.
	/// </summary>
	public string Left(string value, int maxLength) {
		if(string.IsNullOrEmpty(value)) return value;
		maxLength = Math.Abs(maxLength);
		
		return (value.Length <= maxLength 
			? value 
			: value.Substring(0, maxLength)
		);
	}
	
	/// <summary>
	/// League dates and the server time come from the first record only. The clock offset is
	/// measured against the device clock at the moment the reply arrives.
	/// </summary>
	public void RespuestaGetFechasLigas(string respuesta) {
		if (respuesta.Length>0) {
			ArrayList list = Utils.jsonToArrayList<RegistroRanking>(respuesta);
			config.FechaFinLiga = ((RegistroRanking)list[0]).FechaFinLiga;
			config.FechaInicioLiga = ((RegistroRanking)list[0]).FechaInicioLiga;
			config.FechaServidor = ((RegistroRanking)list[0]).Fs;
			
			diferenciahoraria = (DateTime.Parse(config.FechaServidor) - DateTime.Now).TotalMinutes;
			
			ConfigManager.GuardarConfig(config);
			
			updateBotonLiga();
		}
	}
	
	/// <summary>
	/// Positions are 1-based. A value of 11 means the user is not in that league, either because
	/// the reply is empty or because it is the not-in-league answer. The previous league's button
	/// is hidden once 24 hours have passed since that league's end date.
	/// </summary>
	public void UpdateBotonLiga(string ultima, string nueva) {
		
		int posNueva = 10;
		int posAnterior = 10;
		
		if (nueva!=null && nueva.Length>0 && !Utils.RESPUESTA_USUARIO_NO_EN_LIGA.Equals(nueva)) {
			ArrayList listaNueva = Utils.jsonToArrayList<RegistroRanking>(nueva);
			posNueva = getPosicionLiga(listaNueva);
		} else {
			posNueva = 11;
		}
		
		if (ultima!=null && ultima.Length>0 && !Utils.RESPUESTA_USUARIO_NO_EN_LIGA.Equals(ultima)) {
			ArrayList listaUltima = Utils.jsonToArrayList<RegistroRanking>(ultima);
			posAnterior = getPosicionLiga(listaUltima);
			
			RegistroRanking obj = listaUltima[0] as RegistroRanking;
			
			if (obj.FechaFinLiga != null) {
				DateTime fechaFinLigaDT = DateTime.Parse(obj.FechaFinLiga);
				
				if ((DateTime.Now - fechaFinLigaDT).TotalHours>=24) {
					UIMenu.OcultarBtnLiga();
					return;
				}
			}
			
		} else {
			posAnterior = 11;
		}
		
		UIMenu.UpdateBotonLiga(posAnterior, posNueva);
	}
	
	/// <summary>
	/// Returns the user's 1-based row. If the user is absent, it returns the list length, for
	/// example 7 for a seven-row league.
	/// </summary>
	int getPosicionLiga(ArrayList liga) {
		int pos = 0;
		foreach (RegistroRanking obj in liga) {
			pos++;
			if (obj.UsuarioID.Equals(usr.UsuarioID)) {
				return pos;
			}
		}
		return pos;
	}

	/// <summary>
	/// Sends the same ranking request as MostrarRanking, but the flag makes RespuestaObtenerRanking
	/// stop after updating the button.
	/// </summary>
	public void updateBotonLiga() {
		soloUpdateBotonLiga = true;
		
		Usuario userInfo = new Usuario();
		userInfo.UsuarioID = usr.UsuarioID;
		userInfo.Hash = Utils.CrearHash(userInfo.UsuarioID);
		php.ObtenerRanking(JsonMapper.ToJson(userInfo));
	}
	
	public void RespuestaObtenerRankingGeneral(string respuesta) {
		SetTextosRankingGeneral(respuesta, false);
	}
	
	public void RespuestaObtenerRankingGeneralBG(string respuesta) {
		SetTextosRankingGeneral(respuesta, true);
	}
	
	/// <summary>
	/// The stored ranking is compared with the new one before being replaced, so the button can
	/// show the change in position. The new reply is then saved as the reference for next time.
	/// </summary>
	public void RespuestaObtenerRanking(string respuesta) {
		
		UpdateBotonLiga(config.UltimoRanking, respuesta);
		config.UltimoRanking = respuesta;
		config.HoraRanking = DateTime.Now;
		
		if (soloUpdateBotonLiga) {
			soloUpdateBotonLiga = false;
			return;
		}
		
		if (respuesta.Length>0) {
			// The not-in-league answer hides the user's row marker and asks again for the league
			// dates.
			if (Utils.RESPUESTA_USUARIO_NO_EN_LIGA.Equals(respuesta)) {
				UIMenu.OcultarSubrayador();
				UIMenu.OcultarStructCampeonLiga();
				
				php.GetFechasLigas();
			} else {				
				UIMenu.MostrarStructCampeonLiga();
				
				ArrayList list = Utils.jsonToArrayList<RegistroRanking>(respuesta);
				
				config.FechaFinLiga = ((RegistroRanking)list[0]).FechaFinLiga;
				config.FechaInicioLiga = ((RegistroRanking)list[0]).FechaInicioLiga;
				config.FechaServidor = ((RegistroRanking)list[0]).Fs;
				config.EstadoLiga = ((RegistroRanking)list[0]).Estado;
				diferenciahoraria = (DateTime.Parse(config.FechaServidor) - DateTime.Now).TotalMinutes;
			}
		}
		
		ConfigManager.GuardarConfig(config);
		
		SetTextosRanking(respuesta);
	}	
	
	/// <summary>
	/// A league reward of "0" goes straight to the ranking popup. Otherwise the reward is queued by
	/// adding 2 to numRecompensa, and the animation target is set above the current gems by its
	/// amount.
	/// </summary>
	public void RespuestaGetRecompensaLiga(string respuesta) {
		if (respuesta.Length>0) {
			Usuario usuario = JsonMapper.ToObject<Usuario> (respuesta);
			if ("0".Equals(usuario.RecompensaLiga)) {
				UIMenu.MostrarPopupRanking();
				UIMenu.audio.PlayBoton();
				MostrarRanking();
			}
			else {
				usr.RecompensaLiga = usuario.RecompensaLiga;
				
				numRecompensa +=2;
				limiteAumentoGemas = Convert.ToInt32(usr.Gemas)+Convert.ToInt32(usr.RecompensaLiga);
				
				UIMenu.abrirRankingPostRecompensa = true;
				
				MostrarRecompensas();
			}
		}
	}
	
	/// <summary>
	/// With no measured offset this is just the device time.
	/// </summary>
	public DateTime getHoraServidor() {
		if (diferenciahoraria != 0) {
			return DateTime.Now.AddMinutes(diferenciahoraria);
		} else {
			return DateTime.Now;
		}
	}
	
	/// <summary>
	/// Builds one newline-joined string per column, adding rows in list order. The underline is
	/// placed at y 558 and drops 101 per row, so a user in row 3 is underlined at 356. Shorter
	/// lists are padded to 10 rows with placeholder text. Liga, the end date and the state come
	/// from the last record, and the texts are sent to the UI only when that end date is present.
	/// </summary>
	private void SetTextosRanking(string respuesta) {
		if (respuesta.Length>0 && !Utils.RESPUESTA_USUARIO_NO_EN_LIGA.Equals(respuesta)) {
			
			Debug.Log(respuesta);
			
			ArrayList list = Utils.jsonToArrayList<RegistroRanking>(respuesta);
			
			int estado = 0;
			string Nicks = "";
			string Victorias = "";
			string Derrotas = "";
			string Palabras = "";
			
			string Liga = "";
			string FechaFinLiga = "";
			
			float posY = 558;
			
			int posUser = 0;
			int posFinal = 0;
			
			// Flag sprites are changed only while the popup is active, since GameObject.Find only
			// returns active objects.
			if (UIMenu.popup_ranking.activeInHierarchy) {
				//resetear posiciones liga
				for (int i=1;i<11;i++) {
					GameObject.Find("bandera_pos"+i).GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/bandera_trans", typeof(Sprite)) as Sprite;
				}
			}
			
			foreach (RegistroRanking obj in list) {
				posFinal++;
				
				if (UIMenu.popup_ranking.activeInHierarchy) {
					GameObject.Find("bandera_pos"+posFinal).GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Banderas/"+obj.Bandera, typeof(Sprite)) as Sprite;
				}
				
				Nicks	= Nicks + (Nicks.Length>0?"\n":"") + obj.Nick;
				Victorias	= Victorias + (Victorias.Length>0?"\n":"") + obj.Victorias;
				Derrotas	= Derrotas + (Derrotas.Length>0?"\n":"") + obj.Derrotas;
				Palabras	= Palabras + (Palabras.Length>0?"\n":"") + obj.Palabras;
				
				Liga = LM.Text("Liga") + " #" + obj.LigaID;
				
				FechaFinLiga = obj.FechaFinLiga;
				
				if (obj.UsuarioID.Equals(usr.UsuarioID)) {
					UIMenu.MoverSubrayador(posY);
					
					posUser = posFinal;
				}
				
				posY = posY - 101;
				
				estado = int.Parse(obj.Estado);
			}
			for (int i=list.Count;i<10;i++) {
				Nicks	= Nicks + (Nicks.Length>0?"\n":"") + LM.Text("Vacío");
				Victorias	= Victorias + (Victorias.Length>0?"\n":"") + "---";
				Derrotas	= Derrotas + (Derrotas.Length>0?"\n":"") + "---";
				Palabras	= Palabras + (Palabras.Length>0?"\n":"") + "----";
			}
			
			if (!string.IsNullOrEmpty(FechaFinLiga)) {
				UIMenu.SetTextosRanking(Nicks, Victorias, Derrotas, Palabras, Liga, estado == 1, posUser);
			} 
		}
	}
	
	/// <summary>
	/// Skips the empty-league answer. The bg variant updates only the position label and top10, and
	/// leaves the popup's texts and flags untouched.
	/// </summary>
	private void SetTextosRankingGeneral(string respuesta, bool bg) {
		if (respuesta.Length>0 && !Utils.RESPUESTA_LIGA_VACIA.Equals(respuesta)) {	
			
			ArrayList list = Utils.jsonToArrayList<RegistroRankingGeneral>(respuesta);
			
			string Nicks = "";
			string Puntos = "";
			
			string FinalPuesto = "-";
			string FinalPuntos = "-";
			
			if (UIMenu.popup_ranking_general.activeInHierarchy && !bg) {
				//resetear posiciones liga
				for (int i=1;i<11;i++) {
					GameObject.Find("bandera_rg_pos"+i).GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Space/GUI/bandera_trans", typeof(Sprite)) as Sprite;
				}
			}
			
			int posUser = -1;
			int posFinal = 0;

			// The scan starts at index 1. If the user's ID appears twice from there on, posUser
			// becomes the 1-based position of the second occurrence, and that row fills the user's
			// own place and points. A single occurrence leaves posUser negative, so that row is
			// listed like any other.
			for(int i=1;i<list.Count;i++){
				if(posUser==-2 && ((RegistroRankingGeneral)(list[i])).UsuarioID.Equals(usr.UsuarioID)){
					posUser = i+1;
				}
				if(posUser==-1 && ((RegistroRankingGeneral)(list[i])).UsuarioID.Equals(usr.UsuarioID)){
				   posUser=-2;
				}
			}
			
			top10.Clear();
			foreach (RegistroRankingGeneral obj in list) {
				posFinal++;
				
				// Rows 1 to 10 go to the list and top10. Any later row, and the user's own row,
				// overwrites the "#position" and points shown for the user, so the last such row
				// wins.
				if (posFinal != posUser) {
					if (posFinal < 11) {
						if (UIMenu.popup_ranking_general.activeInHierarchy && !bg) {
							GameObject.Find("bandera_rg_pos"+posFinal).GetComponent<SpriteRenderer>().sprite = Resources.Load("Imagenes/Banderas/"+obj.Bandera, typeof(Sprite)) as Sprite;
						}
						
						top10.Add(obj.UsuarioID);	
										
						Nicks	= Nicks	 + (Nicks.Length>0?"\n":"") + obj.Nick;
						Puntos	= Puntos + (Puntos.Length>0?"\n":"") + obj.Puntos;
					} else {
						FinalPuesto	= "#"+obj.Posicion;
						FinalPuntos	= obj.Puntos;
					}
					
				} else {
					
					FinalPuesto	= "#"+obj.Posicion;
					FinalPuntos	= obj.Puntos;
				}
			}
			
			UIMenu.posicionLigaGeneral.Text = FinalPuesto;

			if (!bg) {
				UIMenu.SetTextosRankingGeneral(Nicks, Puntos, FinalPuesto, FinalPuntos);
			}
			
		} 
	}
	
	/// <summary>
	/// The saved match's gems are applied and animated, with the flying effect only for a positive
	/// amount. The saved match is cleared only after an OK reply, so a failure leaves it to be
	/// resent at the next start.
	/// </summary>
	public void RespuestaReportarGemas(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			GemasUpDown(Convert.ToInt32(ultimaPartida.TotalGemas), (Convert.ToInt32(ultimaPartida.TotalGemas)>0));
			
			PlayerPrefs.SetString("UltimaPartida", "");
		}
	}
	
	public void RespuestaReportarGemasIntervalo(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			UIMenu.MostrarPopupRecompensaIntervalo(""+Utils.GEMAS_X_VIDEO_INTERVALO);
		}
		else {
			UIMenu.ActivarFondo();
		}
	}
	
	/// <summary>
	/// A match reply is saved, spends one energy, and starts a sequence: after 4 s the search
	/// effect stops, after 0.2 s more the rival is shown, and after 2 s more the game scene loads.
	/// An empty reply cancels the search and shows a network error.
	/// </summary>
	public void RespuestaObtenerPartida(string respuesta) {
		if (respuesta.Length>0) {
			PlayerPrefs.SetString("PartidaDescargada", respuesta);
			
			partidaDescargada = JsonMapper.ToObject<Partida> (respuesta);
			ConsumirEnergia();
			Invoke("PararEfectoBuscandoRival", 4.0f);
		} else {
			partidaDescargada = null;
			UIMenu.CancelarEfectoBuscandoRival();
			
			UIMenu.enableCamaraPopup();
			
			UIMenu.MostrarPopupInfo(LM.Text("Fallo de red"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
	}
	
	public void PararEfectoBuscandoRival() {
		UIMenu.CancelarEfectoBuscandoRival();
		
		Invoke("MostrarMatchJ2", 0.2f);
		Invoke("CargarEscenaSopa", 2f);
	}
	
	public void MostrarMatchJ2() {
		UIMenu.setPreMatchJ2(partidaDescargada.Planetas, partidaDescargada.Nick, partidaDescargada.Bandera, partidaDescargada.Personaje, partidaDescargada.UsuarioID);
	}
	
	public void CargarEscenaSopa() {
		Application.LoadLevel("SopaLetras");
	}
	
	public void RespuestaReportarPartida(string respuesta) {
		
		Debug.Log("resp rep: "+respuesta);
		// Only an OK clears the saved match; after a failed request it is sent again at the next start.
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			PlayerPrefs.SetString("UltimaPartida", "");
		}
	}
	
	/// <summary>
	/// A successful reply is a Compra describing the prize. It is unlocked locally, logged to
	/// analytics, and its cost is taken off with the counter animation.
	/// </summary>
	public void RespuestaComprarRegalo(string respuesta) {
		if (Utils.RESPUESTA_COMPRA_GEMAS_INSUFICIENTES.Equals(respuesta)) {
			UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para abrir un regalo") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
		}
		else if (respuesta.Length==0) {
			UIMenu.MostrarPopupInfo(LM.Text("Fallo de red"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
		else {
			UIMenu.MostrarPopupRegalo();
			compra = JsonMapper.ToObject<Compra> (respuesta);
			
			UIMenu.setPremio(compra);			
			
			setPremio(compra);
			
			Analytics.CustomEvent("ItemAdquirido", new Dictionary<string, object> {
			    { "tipo", compra.Articulo },
			    { "numero", compra.Numero }
			});
			
			UIMenu.audio.Play("pagar");
			
			GemasUpDown(-Convert.ToInt32(compra.Coste), false);
		}
	}
	
	/// <summary>
	/// On OK, energy is filled and the full and next-energy times reset to now. The cost divided by
	/// GEMAS_X_ENERGIA gives the units bought, and that many ray effects are started in list order.
	/// Config is then saved.
	/// </summary>
	public void RespuestaComprarEnergia(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			config.Energia = Utils.TOTAL_ENERGIA;
			config.HoraNextEnergia = DateTime.Now;
			config.HoraEnergia = DateTime.Now;
			CalcularEnergia();
			UIMenu.audio.Play("pagar");
			
			GemasUpDown(-Convert.ToInt32(compra.Coste), false);
			
			int mostrarFly = int.Parse(compra.Coste) / Utils.GEMAS_X_ENERGIA;
			foreach (GameObject obj in UIMenu.rayosEfectoFly) {
				if (mostrarFly > 0) {
					obj.GetComponent<EfectoGemasFly>().Empezar();
				}
				mostrarFly--;
			}
			
			
			ConfigManager.GuardarConfig(config);
			UIMenu.MostrarUserInfo(usr);
			
			UIMenu.CerrarPopupEnergia();
			UIMenu.ActivarFondo();
		}
		else if (Utils.RESPUESTA_COMPRA_GEMAS_INSUFICIENTES.Equals(respuesta)) {
			
			UIMenu.CerrarPopupEnergia();
			UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para comprar energía") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
		}
		else if (respuesta.Length==0) {
			UIMenu.CerrarPopupEnergia();
			UIMenu.MostrarPopupInfo(LM.Text("Fallo de red"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
	}
	
	/// <summary>
	/// On OK, the selected character is turned into a PERSONAJE prize priced from the selector
	/// index. It is unlocked and its price deducted.
	/// </summary>
	public void RespuestaComprarPersonaje(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			UIMenu.MostrarUserInfo(usr);
			UIMenu.CerrarPopupPersonajeSinActivarBotones();
			
			
			UIMenu.MostrarPopupRegalo();
			compra.Numero = UIMenu.selector.selec;
			compra.Articulo = "PERSONAJE";
			compra.Coste = ""+Utils.GetPrecioPersonajeInt(UIMenu.selector.selec);
			UIMenu.setPremio(compra);
			
			setPremio(compra);
			
			Analytics.CustomEvent("PersonajeAdquirido", new Dictionary<string, object> {
			    { "numero", compra.Numero }
			});
			
			UIMenu.audio.Play("pagar");
			
			UIMenu.ActivarBtnPlay();
			
			GemasUpDown(-Convert.ToInt32(compra.Coste), false);
		}
		else if (Utils.RESPUESTA_COMPRA_GEMAS_INSUFICIENTES.Equals(respuesta)) {
			UIMenu.CerrarPopupPersonaje();
			
			UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para comprar este personaje") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
		}
		else if (respuesta.Length==0) {
			UIMenu.CerrarPopupPersonaje();
			UIMenu.MostrarPopupInfo(LM.Text("Fallo de red"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
	}
	
	public void mostrarCargando(int peticionesLanzadas) {
		UIMenu.mostrarCargando(peticionesLanzadas);
	}
	
	/// <summary>
	/// HoraEnergia is the moment energy becomes full. If that moment is in the future, energy
	/// starts at the maximum, loses one for the partial interval, and loses one more for each whole
	/// interval of MINUTOS_X_ENERGIA minutes (never going below zero). The leftover time is the
	/// countdown to the next point. With M minutes per point and 2.5·M left, that gives
	/// TOTAL_ENERGIA − 3 and a countdown of 0.5·M.
	/// </summary>
	public void CalcularEnergia() {
		if (config != null) {
			if (config.HoraEnergia.CompareTo(DateTime.Now)>0) {
				config.Energia = Utils.TOTAL_ENERGIA;
				double totalSeconds = (config.HoraEnergia - DateTime.Now).TotalSeconds;
				
				if (totalSeconds>0) {
					config.Energia--;
				}
				while(totalSeconds>=(Utils.MINUTOS_X_ENERGIA*60)) {
					if (config.Energia>0) {
						config.Energia--;
					}
					
					totalSeconds = totalSeconds - (Utils.MINUTOS_X_ENERGIA*60);
				}
				
				config.HoraNextEnergia = DateTime.Now.AddSeconds(totalSeconds);
				
				UIMenu.mostrarTimerEnergia(true);
				
			}
			else {
				config.Energia = Utils.TOTAL_ENERGIA;
				config.HoraNextEnergia = DateTime.Now;
				UIMenu.mostrarTimerEnergia(false);
			}
		}
	}
	
	/// <summary>
	/// The full-energy time is pushed one interval later, counting from now if it had already
	/// passed. The stored Energia is then recomputed from that time.
	/// </summary>
	public void ConsumirEnergia() {
		if (config.Energia>0) {
			if(config.HoraEnergia.CompareTo(DateTime.Now)>=0){
				config.HoraEnergia = config.HoraEnergia.AddMinutes(Utils.MINUTOS_X_ENERGIA);
			}
			else {
				config.HoraEnergia = DateTime.Now.AddMinutes(Utils.MINUTOS_X_ENERGIA);
			}
			
			config.Energia--;
			ConfigManager.GuardarConfig(config);
			
			CalcularEnergia();
		}
	}
	
	/// <summary>
	/// When the countdown text is empty and energy is below the maximum, one point is added and the
	/// next countdown is recomputed from HoraEnergia.
	/// </summary>
	public void timerEnergiaSegundo() {
		if (config == null) {
			return;
		}
		
		if (Utils.tiempoRestanteStrCorto(config.HoraNextEnergia).Length>0) {
			UIMenu.setEnergia(config.Energia+"/"+Utils.TOTAL_ENERGIA, Utils.tiempoRestanteStrCorto(config.HoraNextEnergia));	
		}
		else {
			if (config.Energia < Utils.TOTAL_ENERGIA) {
				config.Energia++;
				CalcularEnergia();
				UIMenu.setEnergia(config.Energia+"/"+Utils.TOTAL_ENERGIA, Utils.tiempoRestanteStrCorto(config.HoraNextEnergia));
			}
			else {
				UIMenu.setEnergia(""+config.Energia+"/"+Utils.TOTAL_ENERGIA, "");
			}
		}
	}
	
	/// <summary>
	/// HoraIntervalo is the time the gems-for-video button becomes usable again. Until then the
	/// button shows the time remaining.
	/// </summary>
	public void timerIntervaloSegundo() {
		
		if (config == null) {
			return;
		}
		
		if (Utils.tiempoRestanteStrCorto(config.HoraIntervalo).Length>0) {
			UIMenu.setTiempoBotonVideoPorGemas(Utils.tiempoRestanteStrCorto(config.HoraIntervalo));
		}
		else {
			UIMenu.ActivarBtnVerVideoGemas();
			UIMenu.setTiempoBotonVideoPorGemas("");
		}
		
	}
	
	public bool popupEnabled(string s) {
		return UIMenu.popupEnabled(s);
	}
	
	/// <summary>
	/// The league countdown is shown only while the ranking popup is open, an end date is known and
	/// the league state is "0". It counts from the server-adjusted time.
	/// </summary>
	public void timerRankingSegundo() {
		if (config == null) {
			return;
		}
		
		if (popupEnabled("ranking") && config.FechaFinLiga!=null && "0".Equals(config.EstadoLiga)) {
			UIMenu.setTimerRanking(Utils.tiempoRestanteStr(getHoraServidor(), DateTime.Parse(config.FechaFinLiga)));
		}
	}
	
	
	public void timerSegundo() {
		timerEnergiaSegundo();
		timerRankingSegundo();
		timerIntervaloSegundo();
	}
	
	/// <summary>
	/// The cost is the number of missing points times GEMAS_X_ENERGIA, checked against local gems
	/// before the request. For example, 2 missing points at 5 gems each gives Cantidad "2" and
	/// Coste "10". The hash covers user ID, concept, cost and quantity, in that order.
	/// </summary>
	public void ComprarEnergia() {
		if (config.Energia < Utils.TOTAL_ENERGIA && Convert.ToInt32(usr.Gemas) >= (Utils.TOTAL_ENERGIA-config.Energia)*Utils.GEMAS_X_ENERGIA) {
			
			compra = new Compra();
			compra.UsuarioID = usr.UsuarioID;
			compra.Concepto = Utils.CONCEPTO_ENERGIA;
			compra.Coste = ""+((Utils.TOTAL_ENERGIA-config.Energia)*Utils.GEMAS_X_ENERGIA);
			compra.Cantidad = ""+(Utils.TOTAL_ENERGIA-config.Energia);
			
			compra.Hash = Utils.CrearHash(usr.UsuarioID+compra.Concepto+compra.Coste+compra.Cantidad);
			php.ComprarEnergia(JsonMapper.ToJson(compra));
		}
		else if (config.Energia < Utils.TOTAL_ENERGIA) {
			UIMenu.CerrarPopupEnergiaSinActivarBotones();
			UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para comprar energía") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
		}
		else {
			UIMenu.CerrarPopupEnergiaSinActivarBotones();
			UIMenu.MostrarPopupInfo(LM.Text("Energía Completa"), Utils.formatearTexto(LM.Text("No necesitas más energía, ¡tienes las baterías al máximo!") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
	}
	
	/// <summary>
	/// Selector indexes at or above TOTAL_PERSONAJES_NORMALES are legendary and bought through the
	/// store, with offsets 0 to 3 mapping to the four IAP calls. Lower indexes are paid in gems
	/// through the server.
	/// </summary>
	public void ComprarPersonaje() {
		
		if (int.Parse(UIMenu.selector.selec)>=Utils.TOTAL_PERSONAJES_NORMALES) {
			int numLegendario = int.Parse(UIMenu.selector.selec) - Utils.TOTAL_PERSONAJES_NORMALES;
				
			if (numLegendario == 0) {
				IAPManager.instance.BuyLegendario0();
			}
			if (numLegendario == 1) {
				IAPManager.instance.BuyLegendario1();
			}
			if (numLegendario == 2) {
				IAPManager.instance.BuyLegendario2();
			}
			if (numLegendario == 3) {
				IAPManager.instance.BuyLegendario3();
			}
		} else {
			string concepto = UIMenu.selector.selec;
			
			int coste = Utils.GetPrecioPersonajeInt(UIMenu.selector.selec);
		
			if (Convert.ToInt32(usr.Gemas)>=coste) {
				
				compra = new Compra();
				compra.UsuarioID = usr.UsuarioID;
				compra.Concepto = concepto;
				compra.Coste = ""+coste;
				compra.Cantidad = ""+1;
				
				compra.Hash = Utils.CrearHash(usr.UsuarioID+compra.Concepto+compra.Coste+compra.Cantidad);
				php.ComprarPersonaje(JsonMapper.ToJson(compra));
			}
			else {
				UIMenu.CerrarPopupPersonajeSinActivarBotones();
				UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para comprar este personaje") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
			}
		}
		
	}
	
	/// <summary>
	/// Called after a store purchase: "LEGENDARIO" is stripped from the article name to get the
	/// concept, which is sent with a cost of 0.
	/// </summary>
	public void ComprarLegendarioPHP(string concepto) {
		compra = new Compra();
		compra.UsuarioID = usr.UsuarioID;
		compra.Concepto = concepto.Replace("LEGENDARIO", "");
		compra.Coste = ""+0;
		compra.Cantidad = ""+1;
		
		compra.Hash = Utils.CrearHash(usr.UsuarioID+compra.Concepto+compra.Coste+compra.Cantidad);
		php.ComprarLegendario(JsonMapper.ToJson(compra));
	}
	
	/// <summary>
	/// Any non-empty reply counts as success. The selected legendary is unlocked without deducting
	/// gems.
	/// </summary>
	public void RespuestaComprarLegendario(string respuesta) {
		if (respuesta.Length==0) {
			UIMenu.MostrarPopupInfo(LM.Text("Fallo de red"), Utils.formatearTexto(LM.Text("Se produjo un error al conectar con el servidor") ,20), LM.Text("Vale"), Utils.ACC_INFO_ACEPTAR);
		}
		else {
			UIMenu.MostrarUserInfo(usr);
			UIMenu.CerrarPopupPersonajeSinActivarBotones();
			
			UIMenu.MostrarPopupRegalo();
			compra.Numero = UIMenu.selector.selec;
			compra.Articulo = "PERSONAJE";
			compra.Coste = ""+0;
			UIMenu.setPremio(compra);
			
			setPremio(compra);
			
			Analytics.CustomEvent("LegendarioAdquirido", new Dictionary<string, object> {
			    { "numero", compra.Numero }
			});
			
			UIMenu.audio.Play("pagar");
			
			UIMenu.ActivarBtnPlay();
		}
	}
	
	/// <summary>
	/// Returns without a request when the UI cannot show a gift at the moment.
	/// </summary>
	public void ComprarRegalo() {
		if (Convert.ToInt32(usr.Gemas)>=Utils.PRECIO_REGALO) {
			
			if (!UIMenu.PuedoMostrarRegalo()) {
				return;
			}
			
			UIMenu.DesactivarFondo();
			
			compra = new Compra();
			compra.UsuarioID = usr.UsuarioID;
			compra.Concepto = Utils.CONCEPTO_REGALO;
			compra.Coste = ""+Utils.PRECIO_REGALO;
			compra.Cantidad = ""+1;
			
			compra.Hash = Utils.CrearHash(usr.UsuarioID+compra.Concepto+compra.Coste+compra.Cantidad);
			php.ComprarRegalo(JsonMapper.ToJson(compra));
		}
		else {
			
			UIMenu.DesactivarFondo();
			UIMenu.MostrarPopupInfo(LM.Text("Gemas insuficientes"), Utils.formatearTexto(LM.Text("No tienes suficientes gemas para abrir un regalo") ,20), LM.Text("Obtener Gemas"), Utils.ACC_INFO_COMPRAR_GEMAS);
		}
	}
	
	/// <summary>
	/// Grants a fixed flag, index 2, without a server call, and deducts the gift price locally.
	/// </summary>
	public void ComprarPrimerRegalo() {
		compra = new Compra();
		compra.UsuarioID = usr.UsuarioID;
		compra.Concepto = Utils.CONCEPTO_REGALO;
		compra.Coste = ""+Utils.PRECIO_REGALO;
		compra.Cantidad = ""+1;
		
		compra.Articulo = "BANDERA";
		compra.Numero = "2";
		
		UIMenu.MostrarPopupPrimerRegalo();
		
		UIMenu.setPremio(compra);
		setPremio(compra);
		
		UIMenu.audio.Play("pagar");
		
		GemasUpDown(-Convert.ToInt32(compra.Coste), false);
	}
	
	/// <summary>
	/// A watched video moves the full-energy time one interval earlier, or to now if less than one
	/// interval remains. That adds one point once CalcularEnergia runs.
	/// </summary>
	public void videoPorEnergaVisto(bool ok) {
		if (!ok) {
			UIMenu.CerrarPopupEnergia();
			UIMenu.ActivarFondo();
			return;
		}
		
		if (config.Energia < Utils.TOTAL_ENERGIA) {
			if (config.HoraEnergia>DateTime.Now) {
				if ((config.HoraEnergia-DateTime.Now).TotalMinutes > Utils.MINUTOS_X_ENERGIA) {
					config.HoraEnergia = config.HoraEnergia.AddMinutes(-Utils.MINUTOS_X_ENERGIA);
				}
				else {
					config.HoraEnergia = DateTime.Now;
				}
			}
			
			config.HoraUltimoVideo = DateTime.Now;
			if (config.Energia == Utils.TOTAL_ENERGIA) {
				config.HoraEnergia = DateTime.Now;
				config.HoraNextEnergia = DateTime.Now;			
			}
			CalcularEnergia();
			
			ConfigManager.GuardarConfig(config);
			
			
			
			UIMenu.CerrarPopupEnergia();
			UIMenu.ActivarFondo();
			
			UIMenu.rayosEfectoFly[0].GetComponent<EfectoGemasFly>().Empezar();
		}
	}
	
	/// <summary>
	/// The video button is locked for MINUTOS_X_VIDEO_INTERVALO minutes. The reward is reported to
	/// the server, and the popup appears only on an OK reply.
	/// </summary>
	public void videoPorGemasVisto(bool success) {
		
		if (success) {
			config.HoraIntervalo = DateTime.Now.AddSeconds(Utils.MINUTOS_X_VIDEO_INTERVALO*60);
			ConfigManager.GuardarConfig(config);
		
			UIMenu.DesactivarBtnVerVideoGemas();
			
			Partida partidaReport = new Partida();
			partidaReport.TotalGemas = ""+Utils.GEMAS_X_VIDEO_INTERVALO;
			partidaReport.Gemas = usr.Gemas;
			partidaReport.UsuarioID = usr.UsuarioID;
			
			string idioma = "EN";
			if (config.Idioma == Utils.IDIOMA_ESPANYOL) {
				idioma = "ES";
			}
			
			partidaReport.Tiempos = "Android;"+idioma;
			
			partidaReport.Hash = Utils.CrearHash(partidaReport.UsuarioID+partidaReport.TotalGemas+partidaReport.Gemas);
			php.ReportarGemas(JsonMapper.ToJson(partidaReport), Utils.REPORT_GEMAS_VIDEO);
		} else {
			UIMenu.ActivarFondo();
		}
	}
	
	public void RecompensaPorValorar() {
			
		Partida partidaReport = new Partida();
		partidaReport.TotalGemas = ""+Utils.GEMAS_X_VALORAR;
		partidaReport.Gemas = usr.Gemas;
		partidaReport.UsuarioID = usr.UsuarioID;
		
		string idioma = "EN";
		if (config.Idioma == Utils.IDIOMA_ESPANYOL) {
			idioma = "ES";
		}
		
		partidaReport.Tiempos = "Android;"+idioma;
		
		partidaReport.Hash = Utils.CrearHash(partidaReport.UsuarioID+partidaReport.TotalGemas+partidaReport.Gemas);
		php.ReportarGemas(JsonMapper.ToJson(partidaReport), Utils.REPORT_GEMAS_VALORAR);
	}
	
	/// <summary>
	/// Setting Aux7 hides the vote button from the next start onward.
	/// </summary>
	public void RespuestaReportarGemasValorar(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			config.Aux7 = true;
			GuardarConfig();
			
			UIMenu.MostrarPopupRecompensaIntervalo(""+Utils.GEMAS_X_VALORAR);
		}
	}
	
	public void setBandera(int numBandera) {
		usr.Bandera = ""+numBandera;
		GuardarUsuario();
	}
	
	public void setPersonaje(int numPersonaje) {
		usr.Personaje = ""+numPersonaje;
		GuardarUsuario();
	}
	
	public void NavegarBanderas(string direccion) {
		if ("NEXT".Equals(direccion)) {
			GameObject.Find("ContenedorBanderas").GetComponent<PopupBanderasController>().NextPagina();
		}
		else if ("PREV".Equals(direccion)) {
			GameObject.Find("ContenedorBanderas").GetComponent<PopupBanderasController>().PrevPagina();
		}
		else {
			GameObject.Find("ContenedorBanderas").GetComponent<PopupBanderasController>().CargarPagina(0);
		}
	}
	
	/// <summary>
	/// The selector position in config changes only when the selected character's X differs from
	/// the stored value. Config is not saved here.
	/// </summary>
	public void SetearPersonaje() {		
		usr.Personaje = UIMenu.selector.selec;
		
		GuardarUsuario();
		
		if (!(UIMenu.selector.getPosicionX(int.Parse(UIMenu.selector.selec)) + "").Equals(config.selectorPosition)) {
			config.selectorPosition = ""+UIMenu.selector.posSelec.x;
		}
	}
	
	/// <summary>
	/// Banderas, Personajes and Legendarios are strings with one '0' or '1' flag per item.
	/// Character numbers continue past Personajes into Legendarios. For example, with 8 normal
	/// characters, number 9 sets Legendarios[1].
	/// </summary>
	public void setPremio(Compra compra) {
		if ("BANDERA".Equals(compra.Articulo)) {
			Debug.Log("Bandera Numero: "+compra.Numero);
			char[] temp = usr.Banderas.ToCharArray();
			temp[Convert.ToInt32(compra.Numero)] = '1';
			usr.Banderas = new string(temp);
			
			GuardarUsuario();
			
			ultimaCompra = compra;
		}
		
		if ("PERSONAJE".Equals(compra.Articulo)) {
			Debug.Log("Personaje Numero: "+compra.Numero);
			
			//LEGENDARIO
			if (Convert.ToInt32(compra.Numero) < usr.Personajes.Length) {
				char[] temp = usr.Personajes.ToCharArray();
				temp[Convert.ToInt32(compra.Numero)] = '1';
				usr.Personajes = new string(temp);
			}
			else {
				char[] templ = usr.Legendarios.ToCharArray();
				templ[Convert.ToInt32(compra.Numero)-usr.Personajes.Length] = '1';
				usr.Legendarios = new string(templ);
			}
			
			GuardarUsuario();
			
			ultimaCompra = compra;
		}
	}
	
	public void MostrarTexto(string texto) {
		UIMenu.MostrarTexto(texto);
	}
	
	public void MostrarPersonajeDisponible(string texto) {
		UIMenu.MostrarPersonajeDisponible(texto);
	}
	
	/// <summary>
	/// The text is cleared after the given number of seconds.
	/// </summary>
	public void MostrarTextoTiempo(string texto, float tiempo) {
		UIMenu.MostrarTexto(texto);
		
		Invoke("LimpiarTexto", tiempo);
	}
	
	void LimpiarTexto() {
		UIMenu.MostrarTexto("");
	}
	
	public void OcultarFlechasSelector() {
		UIMenu.OcultarFlechasSelector();
	}
	
	public void MostrarFlechasSelector() {
		UIMenu.MostrarFlechasSelector();
	}
	
	/// <summary>
	/// Counts the '1' flags by splitting on them. For example, "0110" splits into 3 parts, which
	/// gives "2/4".
	/// </summary>
	public string getBanderasObtenidas() {
		return ""+(usr.Banderas.Split('1').Length-1)+"/"+usr.Banderas.Length;
	}
	
	/// <summary>
	/// The signed report is kept in PlayerPrefs before sending. If no OK arrives,
	/// ComprobarReportarCompras sends it again at a later start.
	/// </summary>
	public void CompraIAPRealizada(string compra, string ti) {
		CompraIAP reporteIAP = new CompraIAP();
		reporteIAP.UsuarioID = usr.UsuarioID;
		reporteIAP.ClaveUnica = usr.ClaveUnica;
		reporteIAP.Articulo = compra;
		reporteIAP.TransactionID = ti;
		reporteIAP.Hash = Utils.CrearHash(reporteIAP.UsuarioID+reporteIAP.ClaveUnica+reporteIAP.Articulo+reporteIAP.TransactionID);
		
		string strCompraIAP = JsonMapper.ToJson(reporteIAP);
		
		PlayerPrefs.SetString("CompraIAP", strCompraIAP);
		
		Debug.Log("CompraIAP: "+reporteIAP.Articulo);
		
		php.ReportarCompraIAP(strCompraIAP);
	}
	
	/// <summary>
	/// Articles starting with "legendario" go on to the legendary unlock. Other articles have every
	/// "g" removed to get the text passed to the reward popup. The stored report is cleared only
	/// after an OK.
	/// </summary>
	public void RespuestaReportarCompraIAP(string respuesta) {
		if (Utils.RESPUESTA_OK.Equals(respuesta)) {
			
			string json = PlayerPrefs.GetString("CompraIAP", "");
			if (json.Length>0) {
				
				CompraIAP reporteIAP = JsonMapper.ToObject<CompraIAP> (json);
				
				if(reporteIAP.Articulo.StartsWith("legendario")){
					ComprarLegendarioPHP(reporteIAP.Articulo.ToUpper());
				}
				else{
					UIMenu.CerrarPopupCompra();
					UIMenu.audio.Play("recompensa2");
					UIMenu.MostrarPopupRecompensaCompra(reporteIAP.Articulo.Replace("g", ""));
				}
				
				PlayerPrefs.SetString("CompraIAP", "");
			}
		}
	}
	
	public void ComprobarReportarCompras() {
		string json = PlayerPrefs.GetString("CompraIAP", "");
		
		if (json.Length>0) {
			php.ReportarCompraIAP(json);
		}
	}
	
	/// <summary>
	/// Equips the item from the most recent purchase. For a character, the selector position is
	/// saved to config and the selector moves to it.
	/// </summary>
	public void Equipar() {
		if (compra == null) {
			return;
		}
		
		if ("BANDERA".Equals(compra.Articulo)) {
			setBandera(Convert.ToInt32(compra.Numero));
			UIMenu.ponerBanderaEnBoton(usr.Bandera);
		}

		if ("PERSONAJE".Equals(compra.Articulo)) {
			setPersonaje(Convert.ToInt32(compra.Numero));
			
			config.selectorPosition = ""+UIMenu.selector.getPosicionX(Convert.ToInt32(compra.Numero));
			GuardarConfig();
			
			UIMenu.selector.seleccionarPersonajeGuardadoEnConfig();
		}
	}

	public void MostrarRankingGeneral() {
			
		Usuario userInfo = new Usuario();
		userInfo.UsuarioID = usr.UsuarioID;
		userInfo.Hash = Utils.CrearHash(userInfo.UsuarioID);
		php.ObtenerRankingGeneral(JsonMapper.ToJson(userInfo));	
	}
	
	/// <summary>
	/// Same request as MostrarRankingGeneral, but its reply goes to the background handler, which
	/// only refreshes the position label and top10.
	/// </summary>
	public void MostrarRankingGeneralBG() {
			
		Usuario userInfo = new Usuario();
		userInfo.UsuarioID = usr.UsuarioID;
		userInfo.Hash = Utils.CrearHash(userInfo.UsuarioID);
		php.ObtenerRankingGeneralBG(JsonMapper.ToJson(userInfo));	
	}
}
