/*
 * Holds the game's shared constants and stateless helpers. The constants cover addresses, colors,
 * prices, energy timing, and popup and action keys. The helpers handle rich-text layout, HMAC
 * signing, splitting a JSON list into typed objects, countdown strings, and reading a user's
 * ownership flag strings. TEST_MODE switches the request URL helpers between production and test
 * endpoints.
 */
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using LitJson;
using UnityEngine.UI;
using UnityEngine;

/*
* SERVIDOR DE PRODUCCIÓN  CAMBIAR SOLO ŜI TEST_MODE = FALSE
*/

public static class Utils
{

	/// <summary>
	/// Read on every call of PostDataURL and PostDataURLAndroid, so changing it at runtime switches
	/// endpoints at once.
	/// </summary>
	public static bool TEST_MODE = false; //PARA CAMBIAR AL SERVIDOR DE PRODUCCIÓN
    public static string versionBuild = "2";

	//CONSTANTES
    private static string postDataURL= "gamehost.example/apps/sopaletras/$var$?";
    /// <summary>
    /// The Android variants differ only by carrying an explicit http scheme. All four keep the
    /// $var$ token unreplaced.
    /// </summary>
    private static string postDataURLAndroid="http://gamehost.example/apps/sopaletras/$var$?";
    private static string postDataURLTest= "gamehost.example/apps/sopaletras/test/$var$?";
    private static string postDataURLAndroidTest="http://gamehost.example/apps/sopaletras/test/$var$?";

    public static string URL_MARKET_IOS="https://itunes.apple.com/us/app/word-search-online-battle/id0000000000?l=es&ls=1&mt=8";
    public static string URL_RATE_IOS="https://itunes.apple.com/us/app/word-search-online-battle/id0000000000?l=es&ls=1&mt=8";
    public static string URL_MARKET_ANDROID="https://play.google.com/store/apps/details?id=com.example.sopaletras";
	public static string URL_WEB="http://www.gamehost.example/";
	public static string URL_FACEBOOK="http://www.facebook.com/examplestudio";
	public static string URL_TWITTER="http://www.twitter.com/examplestudio";
	public static string URL_INSTAGRAM="http://www.instagram.com/examplestudio";
	public static string URL_WORLDRANKING="http://gamehost.example/worldranking.php";
	
	
	/// <summary>
	/// tamanyoPalabra strips tags in these three colors. A new color used in tagged text must be
	/// added there too, or its tags will count as visible characters.
	/// </summary>
	public static string AMARILLO="#ffff00ff";
	public static string ROJO="#ff0000ff";
	public static string VERDE="#008000ff";
	

	//ENERGIA
	public static double MINUTOS_X_ENERGIA=15;
    public static double MINUTOS_X_VIDEO_INTERVALO=180;
    public static int TOTAL_ENERGIA=6;

    //PRECIOS
    public static int GEMAS_X_ENERGIA=60;
    public static int GEMAS_X_VIDEO_INTERVALO=50;
    public static int GEMAS_X_VALORAR=2000;

    public static string POS_PRIMER_PERSONAJE="840";

    //CONCEPTOS
    public static string CONCEPTO_ENERGIA = "ENERGIA";
    public static string CONCEPTO_REGALO = "REGALO";
    public static string CONCEPTO_LEGENDARIO1 = "LEGENDARIO0";
    public static string CONCEPTO_LEGENDARIO2 = "LEGENDARIO1";
    public static string CONCEPTO_LEGENDARIO3 = "LEGENDARIO2";
    public static string CONCEPTO_LEGENDARIO4 = "LEGENDARIO3";
    

	//RESPUESTAS RANKING.PHP !!!no comentar nada
    public static string RESPUESTA_USUARIO_NO_EN_LIGA="ERR_USUARIO_NO_EN_LIGA";
    public static string RESPUESTA_COMPRA_GEMAS_INSUFICIENTES="ERR_GEMAS_INSUFICIENTES";
    public static string RESPUESTA_OK="OK";
    public static string RESPUESTA_LOGIN_NO_EXISTE="ERR_USUARIO_NO_EXISTE";
	public static string ERR_BANEADO="ERR_BANEADO";
    public static string RESPUESTA_LIGA_VACIA="ERR_LIGA_VACIA";

    public static int TIPO_POWERUP_RAYOS = 0;

    public static int IDIOMA_ESPANYOL = 0;
    public static int IDIOMA_INGLES = 1;


    public static int TOTAL_PERSONAJES=15;
    public static int TOTAL_PERSONAJES_LEGENDARIOS=4;
    public static int TOTAL_PERSONAJES_NORMALES=11;
    public static int PRECIO_REGALO=1000;

    public static string ACC_INFO_COMPRAR_GEMAS="ACC_INFO_COMPRAR_GEMAS";
    public static string ACC_INFO_ACEPTAR="ACC_INFO_ACEPTAR";
    public static string ACC_INFO_BLOQUEAR="ACC_INFO_BLOQUEAR";
    public static string ACC_INFO_GOTOMARKET="ACC_INFO_GOTOMARKET";
    public static string ACC_INFO_WEB="ACC_INFO_WEB";
    public static string ACC_POSTER="ACC_POSTER";

    public static string POPUP_OPCIONES = "POPUP_OPCIONES";
    public static string POPUP_RANKING = "POPUP_RANKING";
    public static string POPUP_RANKING_GENERAL = "POPUP_RANKING_GENERAL";
    public static string POPUP_RECOMPENSA = "POPUP_RECOMPENSA";
    /// <summary>
    /// Both share POPUP_RECOMPENSA's value, so comparing popup keys cannot tell these three apart.
    /// </summary>
    public static string POPUP_RECOMPENSA_LIGA = "POPUP_RECOMPENSA";
    public static string POPUP_RECOMPENSA_DIARIA = "POPUP_RECOMPENSA";
    public static string POPUP_BANDERAS = "POPUP_BANDERAS";
    public static string POPUP_USUARIO = "POPUP_USUARIO";
    public static string POPUP_INFO = "POPUP_INFO";
    public static string POPUP_REGALO = "POPUP_REGALO";
    public static string POPUP_COMPRA = "POPUP_COMPRA";
    public static string POPUP_ENERGIA = "POPUP_ENERGIA";
    public static string POPUP_ABOUT = "POPUP_ABOUT";
    public static string POPUP_POWERUP = "POPUP_POWERUP";
    public static string POPUP_PERSONAJE = "POPUP_PERSONAJE";            
    
    public static string REPORT_GEMAS_PARTIDA = "REPORT_GEMAS_PARTIDA";
    public static string REPORT_GEMAS_VIDEO = "REPORT_GEMAS_VIDEO";
    public static string REPORT_GEMAS_VALORAR = "REPORT_GEMAS_VALORAR";

    public static int CANTIDAD_PLANETAS_FONDO = 10;



    // Reparte las palabras en líneas de como máximo caracteresPorLinea caracteres visibles.
    public static string formatearTexto(string texto, int caracteresPorLinea) {		

		// Spaces are not counted in tamLinea, so a line may pass the limit by its gaps. With a
		// limit of 10, "hola mundo feliz" keeps hola (4) and mundo (4+5=9). Then feliz gives
		// 9+5=14, which is over 10, so it starts a new line, and the result is "hola mundo", a
		// newline, then "feliz".
		int tamLinea = 0;		
		string textoFormateado = "";

		string caracterEspacio=" ";


		string[] palabras = texto.Split(' ');

		for (int i=0; i<palabras.Length; i++) {
			//la palabra no cabe en la linea sin sobrepasar el límite
			if (tamLinea + tamanyoPalabra(palabras[i])> caracteresPorLinea) {			
				//cambiamos al salto de línea
				textoFormateado+= "\n";
				tamLinea=0;
			} 

			if(tamLinea==0){
				caracterEspacio="";
			}else{
				caracterEspacio=" ";
			}
				
			tamLinea+=tamanyoPalabra(palabras[i]);

			textoFormateado+= caracterEspacio + palabras[i];

		}

		// Removes the leading newline added when the first word alone is longer than the limit.
		textoFormateado=textoFormateado.Trim();
	
		return textoFormateado;
	}

    private  static int tamanyoPalabra(string palabra){
   
        // Counts visible characters only. Punctuation right after a closing tag is removed along
        // with the tag, so a colored two-letter word followed by a comma measures 2.
        return  palabra.Replace("<color="+ROJO+">","")
                               .Replace("<color="+AMARILLO+">","")
                               .Replace("<color="+VERDE+">","")
					.Replace("</color>,","")
					.Replace("</color>.","")
                               .Replace("</color>)", "")
                               .Replace("</color>","")
                               .Replace("\n","").Length;
    }

    public static string marcarPalabra(string frase, string palabra, string color){

		// The word is matched only with a space before it and a space, comma or period after it,
		// or inside parentheses. This skips partial matches inside longer words, and a word at the
		// very start of the phrase is not marked.
		string palabraModificada = " <color="+color+">" + palabra + "</color> ";
		string[] args2 = {" " +  palabra + " "," " + palabra + ",", " " + palabra + ".", "(" + palabra + ")"};

		string auxFrase = frase.Replace(args2[0], palabraModificada);
	

		auxFrase=auxFrase.Replace(args2[1], " <color="+color+">" + palabra + "</color>,");
		auxFrase=auxFrase.Replace(args2[2], " <color="+color+">" + palabra + "</color>.");


		auxFrase=auxFrase.Replace(args2[3], "(<color="+color+">" + palabra + "</color>)");
		
		return auxFrase;
	}


	
	/// <summary>
	/// Signs mensaje with HMAC-SHA256 using the key held here and returns the Base64 digest. The
	/// same message always yields the same 44-character string.
	/// </summary>
	public static string CrearHash(string mensaje){
		
        string secret="YOUR_HMAC_SECRET";
		return CrearHash(mensaje, secret);
	}
	
	
	private static string CrearHash(string message, string secret){
		
		secret = secret ?? "";
		
		// ASCII encoding turns non-ASCII characters into '?', so messages differing only in such
		// characters hash alike.
		ASCIIEncoding encoding = new ASCIIEncoding();	
		
		byte[] keyByte = encoding.GetBytes(secret);	
		byte[] messageBytes = encoding.GetBytes(message);
		
		using (var hmacsha256 = new HMACSHA256(keyByte))		
		{			
						return Convert.ToBase64String(hmacsha256.ComputeHash(messageBytes));			
		}	
	}

	public static ArrayList jsonToArrayList<T>(string js){
		
		ArrayList rdoAux = new ArrayList();
		ArrayList rdo = new ArrayList();
		
		// Each '{' restarts the buffer and each '}' closes it, so commas and outer brackets are
		// dropped. For [{"a":1},{"a":2}] the pieces {"a":1} and {"a":2} are each mapped with
		// JsonMapper.ToObject<T>.
		char[] chars = js.ToCharArray();
		string actual = "";
		foreach(char c in chars){
			if(c == '{'){
				actual = "{";
			}else if(c == '}'){
				actual += "}";
				rdoAux.Add(actual);
			}else{
				actual += c;
			}
		}
		
		foreach(string aux in rdoAux){
			rdo.Add(JsonMapper.ToObject<T>(aux));
		}
		
		return rdo;
	}

	public static string tiempoRestanteStr(DateTime fechahora){		
		return tiempoRestanteStr(DateTime.Now, fechahora);
	}

	public static string tiempoRestanteStr(DateTime fechaNow, DateTime fechahora){
		string rdo=""; 
		// Each nonzero part is appended with its unit text from LM.Text and separated by spaces.
		// For 1 day, 0 hours and 5 minutes the result is "1 " plus the "d" text, then "5 " plus
		// the "min" text. A target at or before fechaNow gives an empty string.
		TimeSpan ts=fechahora-fechaNow;
		
		if(ts.Days > 0){
			rdo = string.Format("{0} "+ LM.Text("d"), ts.Days);
		}
		
		if(ts.Hours > 0){
			rdo += (rdo.Length > 0 ? " " : "") + string.Format("{0} "+LM.Text("h"), ts.Hours);
		}
		
		if(ts.Minutes > 0){
			rdo += (rdo.Length > 0 ? " " : "") + string.Format("{0} "+LM.Text("min"), ts.Minutes);
		}
		
		if(ts.Seconds > 0){
			rdo += (rdo.Length > 0 ? " " : "") + string.Format("{0} "+LM.Text("seg"), ts.Seconds);
		}
		
		return rdo;
	}

	public static string tiempoRestanteStrCorto(DateTime fechahora){		
		return tiempoRestanteStrCorto (DateTime.Now, fechahora);
	}

	public static string tiempoRestanteStrCorto(DateTime fechaNow, DateTime fechahora){
		string rdo=""; 
		// Uses the widest format that applies: 1 h 5 min 3 s gives "01:05:03", 2 min 7 s gives
		// "02:07", 9 s gives "09s", and no time left gives an empty string. ts.Hours leaves out
		// whole days.
		TimeSpan ts=fechahora-fechaNow;
		
		if(ts.Hours > 0){
			rdo = ts.Hours.ToString("D2") + ":" + ts.Minutes.ToString("D2")  + ":" + ts.Seconds.ToString("D2");			
		}else if(ts.Minutes > 0){
			rdo = ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
		}else if(ts.Seconds > 0){
			rdo = ts.Seconds.ToString("D2")+"s";
		}
		
		return rdo;
	}

	
	// COLORES: Amarillo=#FFFF00FF, Rojo=#FF0000FF, Verde=#008000FF

	public static string pintarTexto(string texto, string color){
		return "<color="+color+">" + texto + "</color>";
	}
	
	public static bool tienePersonaje(Usuario us, int personaje){


        // Indices past the end of Personajes fall into Legendarios, shifted by that length. With
        // 11 flags in Personajes, index 12 reads Legendarios[1].
        if (us.Personajes.Length < personaje + 1) //legendario
        {

            return us.Legendarios.ToCharArray()[personaje-us.Personajes.Length] == '1';
        }
        else
        {
            return us.Personajes.ToCharArray()[personaje] == '1';
        }
	}
	
	public static bool tieneBandera(Usuario us, int bandeera){
		
		return us.Banderas.ToCharArray()[bandeera] == '1';
	}
	
	
	
	public static void PrepararCanvasIphone10(Camera cam, Canvas c){
		
		// Aspect ratio = 0.4622222 (entendido como ancho/alto)

		// Comprobamos si el aspect de la camara es menor al del Iphone X
		if(cam.aspect <= 0.5f){
			// Cambiamos el atributo matchWidthOrHeight del componente CanvasScale
			
			c.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
		}

			
	}
	
	/// <summary>
	/// int.Parse throws on non-numeric pos. "9" and above return true.
	/// </summary>
	public static bool TutoMenuFinalizado(string pos){		
		return int.Parse(pos)>8;
	}
	
	/// <summary>
	/// Same rule with threshold 5, so "6" and above return true.
	/// </summary>
	public static bool TutoJuegoFinalizado(string pos){
		return int.Parse(pos)>5;
	}

	public static string PostDataURL(){
		return TEST_MODE?postDataURLTest:postDataURL;
	}

	public static string PostDataURLAndroid(){
		return TEST_MODE?postDataURLAndroidTest:postDataURLAndroid;
	}

	/// <summary>
	/// Ids "1", "5", "7" and "8" cost 15.000 and all others cost 10.000. GetPrecioPersonajeInt
	/// repeats this list and must stay in step with it.
	/// </summary>
	public static string GetPrecioPersonajeStr(string num){
		string precio="10.000";
		if("1".Equals(num) || "5".Equals(num) || "7".Equals(num) || "8".Equals(num)){
			precio="15.000";
		}
		return precio;
	}

	public static int GetPrecioPersonajeInt(string num){
		int precio=10000;
		if("1".Equals(num) || "5".Equals(num) || "7".Equals(num) || "8".Equals(num)){
			precio=15000;
		}
		return precio;
	}
}
