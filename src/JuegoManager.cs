using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine.Analytics;

public class JuegoManager : MonoBehaviour
    {

    public Jugador jug1;

    public Jugador jug2;

    public PowerUp powerupJ1;

    public PowerUp powerupJ2;

    public UIManager uiManager;

    public PHPJuegoManager phpManager;

    public AudioManager audio;

    public Crossword sopa;

    float totalTiempo;

    float tiempo;

    DateTime onPauseTiempo;

    public Partida partidaJ1;

    public Partida partidaJ2;

    int indicePartidaJ1;

    int indicePartidaJ2;

    // <summary>
    // 0 = empate , 1 = Jug1 , 2 = Jug2
    // </summary>
    public int ganador = -1;

    float cont1, cont2;

    public Configuracion config;

    public TextAsset diccionarioESP;

    public TextAsset diccionarioENG;

    List<string> palabrasJ2;

    public bool videoVisto = false;

    bool pausado = false;

    int aciertosSeguidosJ1;

    void Start()
    {
        // Evita que la pantalla se apague
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //Se pausa la ejecucion del codigo de la sopa de letras por ejemplo, para evitar comportamientos no deseados al arrancar.
        sopa.pausaGUI = true;
        //Recuperamos la configuracion
        config = JsonMapper.ToObject<Configuracion>(PlayerPrefs.GetString("Configuracion", ""));
        //Asignamos el diccionario del idioma que toque.
        if (config.Idioma == Utils.IDIOMA_ESPANYOL)
            sopa.dictionary = this.diccionarioESP;
        if (config.Idioma == Utils.IDIOMA_INGLES)
            sopa.dictionary = this.diccionarioENG;
        //Ocultamos las letras del tablero y cabecera del juego
        uiManager.ocultarletrasTablero();

        cargarUsuarios();

        //Instanciamos el Powerup de cada jugador
        powerupJ1 = new PowerUp(this, int.Parse(jug1.usuario.Personaje), GameObject.Find("powerup1"), true);
        powerupJ2 = new PowerUp(this, int.Parse(jug2.usuario.Personaje), GameObject.Find("powerup2"), false);
        //Asignamos los datos del resultado de la partida
        partidaJ1 = new Partida();
        partidaJ1.Bandera = this.jug1.usuario.Bandera;
        partidaJ1.Personaje = this.jug1.usuario.Personaje;
        partidaJ1.Nick = this.jug1.usuario.Nick;
        partidaJ1.UsuarioID = this.jug1.usuario.UsuarioID;
        partidaJ1.Planetas = this.jug1.usuario.Planetas;
        partidaJ1.Finalizada = "false";
        partidaJ1.Reportada = "false";
        partidaJ1.Tiempos = "";
        partidaJ1.Hash = Utils.CrearHash(partidaJ1.UsuarioID + partidaJ1.Nick + partidaJ1.Tiempos + partidaJ1.Personaje + partidaJ1.Bandera + partidaJ1.Planetas + partidaJ1.Ganador + partidaJ1.Finalizada);

        // Guardamos PartidaLocal
        PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(partidaJ1));

        //Mostramos la informacion del usuario y las banderas
        uiManager.mostrarInfoCabecera();
        //Colocamos las banderas en su lugar correspondiente
        uiManager.SetBanderas();

        if (!Utils.TutoJuegoFinalizado(this.config.Aux1))
        {
            MostrarTuto();
        }
        else
        {
            uiManager.inicioAnimacionInicial();
        }
    }

    void cargarUsuarios()
    {
        string strUsuario1 = PlayerPrefs.GetString("Usuario", "");

        // 1.- Comprobamos si tenemos un usuario local
        if (strUsuario1.Length > 0)
        {
            Usuario usuario1 = JsonMapper.ToObject<Usuario>(strUsuario1);

            // Un usuario existe localmente
            // Recuperamos los datos del personaje para instanciarlo
            // Carga jugador1
            jug1 = instanciarPersonaje(1, System.Convert.ToInt32(usuario1.Personaje ));
            jug1.usuario = usuario1;
            jug1.refrescarPosicion();
        }

        string strPartida2 = PlayerPrefs.GetString("PartidaDescargada", "");
        Debug.Log(strPartida2);
        if (strPartida2.Length > 0)
        {
            partidaJ2 = JsonMapper.ToObject<Partida>(strPartida2);
            //Indice que indica por que tiempo de la lista de tiempos vamos
            indicePartidaJ2 = 0;
            // Carga jugador2
            jug2 = instanciarPersonaje(2, System.Convert.ToInt32(partidaJ2.Personaje));
            jug2.usuario = new Usuario();
            jug2.refrescarPosicion();
            jug2.usuario.Bandera = partidaJ2.Bandera;
            jug2.usuario.Nick = partidaJ2.Nick;
            jug2.usuario.Personaje = partidaJ2.Personaje;
            jug2.usuario.Planetas = partidaJ2.Planetas;
            jug2.usuario.UsuarioID = partidaJ2.UsuarioID;
        }
    }

    /// <summary>
    /// Instancia el personaje indicado para el jugador
    /// </summary>
    /// <returns>The personaje.</returns>
    public Jugador instanciarPersonaje(int numJugador, int numAvatar)
    {
        GameObject objPersonaje = Instantiate(Resources.Load("Prefabs/Personajes/personaje" + numAvatar) as GameObject);
        uiManager.MoverJugadorToTorre(objPersonaje);
        objPersonaje.transform.localScale = new Vector3(1, 1, objPersonaje.transform.localScale.z);
        objPersonaje.SetActive(true);
        objPersonaje.name = "personaje" + numJugador;

        Jugador scriptPersonaje = objPersonaje.GetComponent<Jugador>();
        scriptPersonaje.numJugador = numJugador;
        scriptPersonaje.ConjuntoSuelo = GameObject.Find("ConjuntoSuelo" + numJugador);

        return scriptPersonaje;
    }

    public void empezarPartida()
    {
        ////Desbloqueamos la sopa de letras
        sopa.pausaGUI = false;
        //Indice InterfazAdaptable que ya oculta la mitad del tablero a jugador2.
        uiManager.finAnimacionInicial();

        //Creamos lista de palabras del Jugador 2
        palabrasJ2 = new List<string>();
        //Marcamos el tiempo para la partida por ahora 90 segundos
        totalTiempo =91;
        tiempo = totalTiempo;
        //Colocamos un timer para la sopa
       InvokeRepeating("tiempocountDown",0.2f,0.2f);
       reiniciarTablero();
    }

	void OnGUI()
    {

    }

    void Update()
    {

#if UNITY_STANDALONE
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("MenuPrincipal");
        }       
#endif

    }

    public void tiempocountDown()
    {
        
        if (!this.sopa.pausaGUI && this.DentroDeTiempo())
        {
            tiempo -= 0.2f;
            this.turnoJ2();
            if (tiempo.ToString("F1").Contains(".0")) {
                uiManager.setTiempo(tiempo);
                //Actualizamos los contadores de gemas para comprobar el estado de los power ups.
                this.powerupJ1.Accion(Evento.TIMER_SEGUNDO, tiempo);
                this.powerupJ2.Accion(Evento.TIMER_SEGUNDO, tiempo);
            }
            else if (tiempo.ToString("F1").Contains(".4"))
                uiManager.actualizarGemas(this.jug1, this.jug2);
            return;
        }
        else
        {
            
            CancelInvoke("tiempocountDown");

            pausado = true;

            partidaJ1.Finalizada = "true";

            uiManager.enableCamaraJuego(false);
            uiManager.camaraCargando.enabled = true;

            if (this.jug1.gemas > this.jug2.gemas)
            {
                audio.Play("victoria");
                partidaJ1.Ganador = this.jug1.usuario.UsuarioID;
                partidaJ1.TotalGemas = "" + this.jug1.gemas;
                ganador = 1;
            }
            else if (this.jug1.gemas < this.jug2.gemas)
            {
                audio.Play("derrota");
                partidaJ1.TotalGemas = "" + this.jug1.gemas;
                partidaJ1.Ganador = this.jug2.usuario.UsuarioID;
                ganador = 2;
            }
            else
            {
                audio.Play("empate");
                partidaJ1.TotalGemas = "" + this.jug1.gemas;
                partidaJ1.Ganador = "*EMPATE*";
                ganador = 0;
            }

            //Analytics
            string nombre = "FinPartida";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("ganador", ganador);
            dict.Add("gemas", partidaJ1.TotalGemas);

            Analytics.CustomEvent(nombre, dict);
            //
            partidaJ1.Hash = Utils.CrearHash(partidaJ1.UsuarioID + partidaJ1.Nick + partidaJ1.Tiempos + partidaJ1.Personaje + partidaJ1.Bandera + partidaJ1.Planetas + partidaJ1.Ganador + partidaJ1.Finalizada);
            string strPartida = JsonMapper.ToJson(partidaJ1);
            // Guardamos PartidaLocal
            PlayerPrefs.SetString("UltimaPartida", strPartida);
            //Reportamos la partida
            phpManager.ReportarPartida(strPartida);

        }
    }
    //Añadir las gemas al contador de gemas del jugador
    public void AumentarGemasJ1(int cantidad)
    {
        jug1.gemas += cantidad;
        uiManager.RebindAnimacion(GameObject.Find("Displays"));
        uiManager.playAnimacion(GameObject.Find("Displays"), "contGemas1");
        uiManager.RebindAnimacion(GameObject.Find("diamante"));
        uiManager.playAnimacion(GameObject.Find("diamante"), "diamante_1");
    }
    public void AumentarGemasJ2(int cantidad)
    {
        jug2.gemas += cantidad;
        uiManager.RebindAnimacion(GameObject.Find("Displays"));
        uiManager.playAnimacion(GameObject.Find("Displays"), "contGemas2");
        uiManager.RebindAnimacion(GameObject.Find("diamante"));
        uiManager.playAnimacion(GameObject.Find("diamante"), "diamante_2");
    }
    //Restar gemas a un jugador
    public void DisminuirGemasJ1(int cantidad)
    {
        for(int i = 0; i<cantidad; i++)
            if(jug1.gemas > 0)
                jug1.gemas--;

        uiManager.RebindAnimacion(GameObject.Find("Displays"));
        uiManager.playAnimacion(GameObject.Find("Displays"), "contGemas1");
    }
    public void DisminuirGemasJ2(int cantidad)
    {
        for (int i = 0; i < cantidad; i++)
            if (jug2.gemas > 0)
                jug2.gemas--;
        uiManager.RebindAnimacion(GameObject.Find("Displays"));
        uiManager.playAnimacion(GameObject.Find("Displays"), "contGemas2");
    }

    /// <summary>
    /// Maneja el comportamiento del jugador2 en cada segundo del juego.
    /// Lo que estamos haciendo es cambiar el modelo de como se intentan colocar palabras,
    /// primero chequeamos si tenemos que efectuar una pasada por el tablero solamente en los
    /// segundos que tengamos una palabra para colocar.
    /// </summary>
    public void turnoJ2()
    {
        //Obtenemos si el jugador 2 acierta en este momento.
        if ( ( this.partidaJ2.Tiempos != null && this.partidaJ2.Tiempos.Length>0 ) &&  indicePartidaJ2 < this.partidaJ2.Tiempos.Split(';').Length)
        {
            if(float.Parse(this.partidaJ2.Tiempos.Split(';')[indicePartidaJ2]).ToString("F1") == tiempo.ToString("F1"))
            {
                this.AcertarPalabraJ2();
            }
        }

        //Controlamos los gestos de inactividad del jugador
        this.gestosInactividad();
    }
    private void AcertarPalabraJ2()
    {
        if (this.DentroDeTiempo())
        {
            //Gestionamos si somos acertados por J2
            indicePartidaJ2++;

            // A hit in the second before a solved board is replaced goes to the new board, as on resume.
            if (sopa.getPalabrasRestantesPanel() == 0)
            {
                CancelInvoke("DelayReiniciarTablero");
                this.reiniciarTablero();
            }

            //Obtenemos la palabra + las letras asociadas para aplicar el efecto.
            PalabraColocada pc = sopa.getPalabraNoEncontrada(true);

            //Aplicamos los efectos del Acierto del jugador 2
            this.sopa.AciertoJugadorRemoto(pc.palabra, pc.letras);

            //resetejem quan acertem palabra per tal de que no es facin PERFECTS seguits.
            this.aciertosSeguidosJ1 = 0;

            //Guardamos el tiempo obtenido para saber si hay que llamar al powerup del idioma.

            palabrasJ2.Add(pc.palabra);
            this.palabraAcertada(2, pc.palabra, new List<string>(pc.letras.Split(';')));
        }
    }

    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public void gestosInactividad()
    {
        jug1.segInactividad += 0.2f;
        jug2.segInactividad += 0.2f;
        //Comprobamos la inactividad del jugador 1.
        if (jug1.segInactividad > 7.0f) {
            jug1.segInactividad = 0;
            //Comprobamos si esta libre
            if(jug1.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("normal")){ 
                if (jug1.gemas > jug2.gemas)
                    uiManager.playAnimacion(jug1.gameObject, "feliz");
                else
                    uiManager.playAnimacion(jug1.gameObject, "triste");
            }
        }
        if(jug2.segInactividad > 7.0f){
            jug2.segInactividad = 0;
            if (jug2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("normal")){

                if (jug2.gemas > jug1.gemas)
                    uiManager.playAnimacion(jug2.gameObject, "feliz");
                else
                    uiManager.playAnimacion(jug2.gameObject, "triste");
            }
        }
    }
    //Guardamos el tiempo en que se acierta la palabra
    public void guardarTiempo(Partida p, float tiempo)
    {
        if (p.Tiempos == null || p.Tiempos == "")
            p.Tiempos = "";
        else
            p.Tiempos = p.Tiempos + ";";

        p.Tiempos = p.Tiempos + tiempo.ToString("F1");
    }

    public bool DentroDeTiempo()
    {
        return tiempo > 0;
    }

    public void palabraAcertada(int jug, string palabra, List<string> lstLetras)
    {
        jug1.segInactividad = 0;
        jug2.segInactividad = 0;

        string letras = "";
        foreach(string s in lstLetras)
        {
            if(letras.Length > 0 )
                letras += ";";
            letras += s;
        }

        if (jug == 1)
        {
            this.powerupJ1.Accion(Evento.ACIERTO_JUGADOR, palabra, letras);
            this.powerupJ2.Accion(Evento.ACIERTO_ADVERSARIO, palabra, letras);
            guardarTiempo(this.partidaJ1, tiempo);
            AumentarGemasJ1(palabra.Length);
            this.sopa.AciertoJugadorLocal(palabra, letras);
            aciertosSeguidosJ1++;
            if (aciertosSeguidosJ1 == 6)//5 palaras + los 10 segons.
            {
                aciertosSeguidosJ1 = 0;
                uiManager.MostrarPerfect();
            }
            uiManager.playAnimacion(jug1.gameObject, "feliz");
        }
        else
        {
            this.powerupJ1.Accion(Evento.ACIERTO_ADVERSARIO, palabra, letras);
            this.powerupJ2.Accion(Evento.ACIERTO_JUGADOR, palabra, letras);
            AumentarGemasJ2(palabra.Length);
            uiManager.playAnimacion(jug2.gameObject, "feliz");
        }
    }

    #region EFECTOS DE CABECERA
    public void efectoEstrellas(GameObject obj)
    {
        uiManager.efectoEstrellas(obj);
    }
    public void efectoEstelas(GameObject objOrigen, int jug, bool tuto)
    {
        if (tuto)
            uiManager.efectoEstelas(objOrigen, "TDisplay" + jug);
        else
            uiManager.efectoEstelas(objOrigen, "Display" + jug);
    }
    //camvia los displays de cabecera por el número deseado de letras que se sumaran a los puntos
    public void mostrarNumLetras(int n, GameObject obj)
    {
        uiManager.mostrarNumLetras(n, obj);
    }
    #endregion

    #region PALABRAS
    private bool EqualsAndInverse(string word1, string word2)
    {
        bool equals = false;
        if (word1.Equals(word2) || word1.Equals(Inverse(word2))) equals = true;
        return equals;
    }
    private string Inverse(string word)
    {
        string ret = "";
        char[] word1Char = word.ToCharArray();
        for (int i = word1Char.Length - 1; i >= 0; i--)
        {
            ret += word1Char[i].ToString();
        }

        return ret;
    }
    private int SinDecimales(double d)
    {
        return Convert.ToInt32(d.ToString().Split('.')[0]);
    }
    #endregion

    #region RESUMEN
    //mostrar pantallas
    public void MostrarTuto()
    {
        this.uiManager.camaraJuego.enabled = false;
        this.uiManager.enableCamaraTuto(true);

        uiManager.panelTuto.GetComponent<TutoScript>().BtnSiguienteTuto();
    }
    public void MostrarResumen()
    {
        this.uiManager.camaraCargando.enabled = false;
        this.uiManager.enableCamaraResumen(true);
        this.EscribirResumen();

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    //
    public void EscribirResumen()
    {
        //guardar puntuaciones
        uiManager.escribirResumen();

        uiManager.OcultarBotonesResumen();

        //contadores desde 0 -> puntuación máxima
        InvokeRepeating("EfectoContadoresUp", 0.03f, 0.03f);
    }
    public void EfectoContador1Down()
    {
        jug1.gemas = 0;
        cont1 = 0;
        uiManager.refrescarcontadoresResumen(cont1, cont2);
    }
    public void EfectoContador2Down()
    {
        cont2 = 0;
        jug2.gemas = 0;
        uiManager.refrescarcontadoresResumen(cont1, cont2);
    }
    public void EfectoContadoresUp()
    {
        if (cont1 < jug1.gemas)
            cont1 += 1;
        if (cont2 < jug2.gemas)
            cont2 += 1;

        if (cont1 == jug1.gemas && cont2 == jug2.gemas)
        {
            CancelInvoke("EfectoContadoresUp");
            if (!videoVisto)
            {
                if (jug1.gemas > jug2.gemas)
                {
                    uiManager.MostrarMedalla(1);
                }
                if (jug2.gemas > jug1.gemas)
                {
                    uiManager.MostrarMedalla(2);
                }
                uiManager.MoverJugadoresToResumen(jug1.gameObject, jug2.gameObject, ganador);
                //Panel resumen sube
                uiManager.playAnimacion(GameObject.Find("PanelPost"), "resumen_mostrar");
                uiManager.MostrarBotonesResumen(jug1.gemas > jug2.gemas);

                GameObject objTitulo = GameObject.Find("txt_resultado");
                GameObject objBg = GameObject.Find("bg_resultado");

                int idioma = ConfigManager.CargarConfig().Idioma;

                if (ganador == 1)
                {
                    if (idioma == Utils.IDIOMA_ESPANYOL)
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_victoria", typeof(Sprite)) 
                            as Sprite;
                    }
                    else
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_victoria_en", typeof(Sprite))
                            as Sprite;
                    }
                    objBg.GetComponent<SpriteRenderer>().sprite =
                        Resources.Load("Imagenes/Space/bg_victoria", typeof(Sprite))
                        as Sprite;
                }
                else if (ganador == 2)
                {
                    if (idioma == Utils.IDIOMA_ESPANYOL)
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_derrota", typeof(Sprite))
                            as Sprite;
                    }
                    else
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_derrota_en", typeof(Sprite))
                            as Sprite;
                    }

                    objBg.GetComponent<SpriteRenderer>().sprite =
                        Resources.Load("Imagenes/Space/bg_derrota", typeof(Sprite))
                        as Sprite;
                }
                else if (ganador == 0)
                {
                    if (idioma == Utils.IDIOMA_ESPANYOL) 
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_empate", typeof(Sprite))
                            as Sprite;
                    }
                    else
                    {
                        objTitulo.GetComponent<SpriteRenderer>().sprite =
                            Resources.Load("Imagenes/Space/txt_empate_en", typeof(Sprite))
                            as Sprite;
                    }

                    objBg.GetComponent<SpriteRenderer>().sprite =
                        Resources.Load("Imagenes/Space/bg_empate", typeof(Sprite))
                        as Sprite;
                }
            }
        }
        this.uiManager.refrescarcontadoresResumen(this.cont1, this.cont2);
    }
    public void videoPorGemasVisto(bool success)
    {
        if (success)
        {
            jug1.gemas += 50;
            uiManager.OcultarBotonVideo();
            this.partidaJ1.TotalGemas = "" + this.jug1.gemas;
            // Guardamos PartidaLocal
            PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(this.partidaJ1));
            uiManager.efectoGemasVideo.GetComponent<EfectoGemasVideoFly>().Empezar();
            videoVisto = true;
            InvokeRepeating("EfectoContadoresUp", 0.03f, 0.03f);
        }
    }
    #endregion

    public void reiniciarTablero()
    {
        aciertosSeguidosJ1 = 0;

        sopa.ReiniciarTablero();
        uiManager.playAnimacion(GameObject.Find("maq_img"), "pantalla_off");
        uiManager.efectoAparecerTablero();

    }

    public void reinicioDefinitivo()
    {
        Invoke("TableroReiniciado", 0.6f);

    }

    public void TableroReiniciado()
    {
        this.powerupJ1.Accion(Evento.REINICIAR_TABLERO);
        this.powerupJ2.Accion(Evento.REINICIAR_TABLERO);
    }

    public void TableroResuelto()
    {
        Invoke("DelayReiniciarTablero", 1f);
    }

    private void DelayReiniciarTablero() 
    {
        reiniciarTablero();
    }

    public bool Pausado
    {
        get { return pausado; }
        set { pausado = value; }
    }

    public void RespuestaReportarPartida(string respuesta)
    {
        Debug.Log("resp rep: " + respuesta);

        // Si no hay respuesta, forzamos OK.
        if (respuesta.Length == 0 || Utils.RESPUESTA_OK.Equals(respuesta))
        {
            this.partidaJ1.Reportada = "true";
            // Guardamos PartidaLocal
            PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(this.partidaJ1));
        }
        else {
            Application.LoadLevel("MenuPrincipal");
        }

        MostrarResumen();
    }

    public void mostrarCargando(int peticionesLanzadas)
    {
        uiManager.mostrarCargando(peticionesLanzadas);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (this.sopa.pausaGUI)
        {
            return;
        }

        if (pauseStatus) 
        {
            onPauseTiempo = DateTime.Now;
        }
        else
        {
            if(partidaJ2 == null || partidaJ2.Tiempos == null)
            {
                return;
            }

            TimeSpan timeSpan  =  DateTime.Now - onPauseTiempo;
            double secsPassed = timeSpan.TotalSeconds;

            int maxsecs = 0;
            if (timeSpan.Hours > 0 || timeSpan.Days > 0) 
            {
                maxsecs = 1000;
            }
            
            int timePassed = timeSpan.Seconds + (timeSpan.Minutes*60) + (maxsecs) ;
            if (timePassed < 0)
            {
                Application.LoadLevel("Splash");
            }

            if( (tiempo - timePassed) <= 0)
            {
                timePassed = (int)tiempo - 1;
            }

            // 2.- Se recorren los tiempos del segundo jugador y se comprueban los que hayan sucedido durante el tiempo en onPause.
            int numAciertos = 0;
            foreach (string s in partidaJ2.Tiempos.Split(';'))
            {
                float t = float.Parse(s);
                if (t <= tiempo && t >= (tiempo - timePassed))
                {
                    numAciertos++;
                }
            }

            // 3.- Ejecutar acciones de los aciertos.
            for (int i = 0; i < numAciertos; i++)
            {
                if (sopa.getPalabrasRestantesPanel() > 0)
                {
                    this.AcertarPalabraJ2();
                }
                else
                {
                    this.reiniciarTablero();
                    this.AcertarPalabraJ2();
                }
            }

            // 4.- Ajustar el time.
            tiempo -= timePassed;
        }
        

        
    }
}
