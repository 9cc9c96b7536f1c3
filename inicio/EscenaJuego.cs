// The start's "SopaLetras" scene (the match): only the objects that carry the match's scripts, with
// the inspector values and references those scripts read, and the animation events of its clips.
// Scene art that the code only finds by name is left to the stand-in's blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Escenas
{
    /// <summary>Tiles of the tutorial's sample board that TutoScript writes and its clips punch.</summary>
    static readonly int[] TilesTuto = { 8, 9, 10, 11, 12, 19, 26, 33, 35, 40, 43, 51, 57, 58, 59, 60 };

    public static void ConstruirJuego()
    {
        // Cameras and canvases (UIManager switches them; Crossword casts its rays through the game camera).
        var camJuego = Objeto("CamaraJuego").AddComponent<Camera>();
        camJuego.tag = "MainCamera";
        var juegoObj = Objeto("JuegoManager");

        // Match panel (PanelFondoJuego): plays "animacion_inicio", whose end event starts the match
        // (IniciarPartida sits here); hidden when the match ends.
        var panelJuego = Objeto("PanelFondoJuego");
        var intro = Objeto("intro", panelJuego);
        Objeto("Explosion1", panelJuego).tag = "Explosion1";
        Objeto("Explosion2", panelJuego).tag = "Explosion2";
        var pocoTiempo = Objeto("queda_poco_tiempo", panelJuego);
        Texto("Reloj", panelJuego);
        var gemasJ1 = Texto("Display1", panelJuego, "0");
        var gemasJ2 = Texto("Display2", panelJuego, "0");
        var nickJ1 = Texto("NickJ1", panelJuego);
        var nickJ2 = Texto("NickJ2", panelJuego);
        Texto("MedallasJug1", panelJuego);
        Texto("MedallasJug2", panelJuego);
        var etiquetas = Objeto("palabras", panelJuego);
        var palabras = new EasyFontTextMesh[6];
        for (int i = 0; i < 6; i++) palabras[i] = Texto("palabra" + (i + 1), etiquetas);

        // Crossword first: its Start renames the tiles before JuegoManager's Start reads "tile_0_0".
        var sopa = Objeto("CrosswordScript", panelJuego).AddComponent<Crossword>();
        sopa.horizontal = sopa.vertical = 8;
        sopa.maxWordsNumber = 6;
        sopa.maxWordLength = 8;
        sopa.allowInverse = true;
        sopa.useDictionary = true;
        sopa.defaultColor = Color.white;
        sopa.selectedColor = Color.yellow;
        sopa.correctColor = Color.green;
        sopa.correctColorRemote = Color.red;
        sopa.correctColorRemoteWord = Color.red;
        sopa.correctIntersectionVerde = new Color(0.6f, 0.8f, 0.2f);
        sopa.correctIntersectionRojo = new Color(1f, 0.5f, 0f);
        sopa.camaraJuego = camJuego;
        Campo(sopa, "palabras", palabras);

        // 64 tiles, the only children of PanelTablero: "(k)" becomes tile_i_j with k = 63 - (i*8 + j),
        // and tile_i_j stands at screen (190 + i*100, 1300 - j*100).
        var tablero = Objeto("PanelTablero", panelJuego);
        for (int k = 0; k < 64; k++)
        {
            int i = (63 - k) / 8, j = (63 - k) % 8;
            var tile = Tocable("tile_0_0 (" + k + ")", tablero, 190 + i * 100, 1300 - j * 100);
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<Letter>().letter = tile.AddComponent<TextMesh>();
        }
        panelJuego.AddComponent<IniciarPartida>();

        // Summary panel: active while UIManager's Awake finds its buttons, then hidden by it.
        var panelPost = Objeto("PanelPost");
        var planeta = Objeto("PlanetaPostPartida", panelPost).AddComponent<SpriteRenderer>();
        var gemasJ1Resumen = Texto("GemasJ1Resumen", panelPost);
        var gemasJ2Resumen = Texto("GemasJ2Resumen", panelPost);
        foreach (var n in new[] { "ResumenGemas1", "ResumenGemas2", "NombreJ1Resumen", "NombreJ2Resumen",
                                  "ResumenPalabras1", "ResumenPalabras2", "ResumenMedallas1", "ResumenMedallas2" })
            Texto(n, panelPost);
        var aumento10 = Texto("TxtAumentoEfecto10", panelPost);
        var btnVideo = Objeto("btnVerVideo", panelPost);
        var btnMenu = Objeto("btnVolverMenu", panelPost);
        Texto("txtVolverMenu", btnMenu);
        var btnShare = Objeto("btnShare", panelPost);

        // Tutorial panel (shown on the first match): plays "tutorial_juego_N", whose events TutoScript takes.
        var panelTuto = Objeto("PanelTuto", activo: false);
        var cine = Objeto("cine", panelTuto);
        Texto("TDisplay1", cine);
        Texto("TDisplay2", cine);
        var tableroTuto = Objeto("TPanelTablero", panelTuto);
        foreach (var k in TilesTuto) Objeto("Ttile_0_0 (" + k + ")", tableroTuto).AddComponent<LetraTuto>();
        for (int i = 1; i <= 6; i++) Texto("Tpalabra" + i, tableroTuto);
        Texto("texto_tuto", Objeto("bocadillo", panelTuto));
        var tuto = panelTuto.AddComponent<TutoScript>();

        // Effect templates: UIManager clones the children of the "ContenedorParticulas" object
        // (0 the trail, 1 the stars) and the active "x3Estela".
        var particulas = Objeto("ContenedorParticulas");
        particulas.tag = "ContenedorParticulas";
        var estela = Objeto("Estela", particulas);
        estela.AddComponent<ParticleSystem>();
        estela.AddComponent<FXestela>().curve = new AnimationCurve();
        Objeto("Estrellas", particulas).AddComponent<ParticleSystem>();
        Objeto("x3Estela").AddComponent<FXestela>().curve = new AnimationCurve();
        var radar = Objeto("Radar", activo: false);
        var gemasVideo = Objeto("EfectoGemasVideo");
        gemasVideo.AddComponent<EfectoGemasVideoFly>();
        Objeto("txtPerfecto").transform.localScale = new Vector3(0, 0, 1);

        var audio = Audio("SopaLetras");

        var php = Objeto("PHPJuegoManager").AddComponent<PHPJuegoManager>();
        var publi = Objeto("PubliGoogle").AddComponent<PubliGoogle>();
        publi.initPostPartida = true;

        var ui = Objeto("UIManagerScript").AddComponent<UIManager>();
        ui.camaraJuego = camJuego;
        ui.camaraResumen = Objeto("CamaraResumen").AddComponent<Camera>();
        ui.camaraCargando = Objeto("CamaraCargando").AddComponent<Camera>();
        ui.camaraTuto = Objeto("CamaraTuto").AddComponent<Camera>();
        ui.canvasCargando = Objeto("CanvasCargando").AddComponent<Canvas>();
        ui.canvasJuego = Objeto("CanvasJuego").AddComponent<Canvas>();
        ui.canvasPost = Objeto("CanvasPost").AddComponent<Canvas>();
        ui.canvasTuto = Objeto("CanvasTuto").AddComponent<Canvas>();
        ui.panelTuto = panelTuto;
        ui.planetaPostPartida = planeta;
        ui.efectoGemasVideo = gemasVideo;
        ui.intro = intro;
        ui.radar = radar;
        ui.queda_poco_tiempo = pocoTiempo;
        ui.gemasJ1 = gemasJ1;
        ui.gemasJ2 = gemasJ2;
        ui.NickJ1 = nickJ1;
        ui.NickJ2 = nickJ2;
        ui.gemasJ1Resumen = gemasJ1Resumen.gameObject;
        ui.gemasJ2Resumen = gemasJ2Resumen.gameObject;
        ui.txtAumentoEfecto10 = aumento10;

        var juego = juegoObj.AddComponent<JuegoManager>();
        juego.diccionarioESP = Resources.Load("Diccionarios/ESP") as TextAsset;
        juego.diccionarioENG = Resources.Load("Diccionarios/ENG") as TextAsset;
        juego.uiManager = ui;
        juego.phpManager = php;
        juego.audio = audio;
        juego.sopa = sopa;
        sopa.juego = php.juego = publi.juego = ui.juego = tuto.juego = juego;
        panelJuego.GetComponent<IniciarPartida>().menu = juego;

        // Summary buttons (the scene's onClick: `click btnVerVideo MostrarPubliPorGemas`,
        // `click btnVolverMenu VolverAlMenuPrincipal`, `click btnShare ButtonShare`).
        foreach (var b in new[] { btnVideo, btnMenu })
        {
            var botones = b.AddComponent<BotonesController>();
            botones.uimanager = ui;
            botones.audio = audio;
            botones.juego = juego;
            botones.publiGoogle = publi;
        }
        var compartir = btnShare.AddComponent<ShareImageCanvas>();
        compartir.mensaje = "¡Juega conmigo a la sopa de letras!";
        compartir.TagAnalytics = "PostPartida";
        compartir.objetosHide = new List<GameObject> { btnVideo, btnMenu, btnShare };
        compartir.objetosShow = new List<GameObject>();
        Campo(compartir, "socialSharing", btnShare.AddComponent<SocialSharing>());
    }

    /// <summary>
    /// Events of the match's clips. Iniciar at the end of "animacion_inicio" is in RegistrarEventos.
    /// TutoScript sits on PanelTuto, which plays the tutorial clips; UIManager's events belong to
    /// states played on other objects (PanelFondoJuego, PanelPost), so they name their receiver.
    /// </summary>
    static void RegistrarEventosJuego()
    {
        // Step 1: the player's three sample words are swiped over and over (the score restarts).
        Motor.RegistrarEvento("tutorial_juego_1", 0f, "ReiniciarMarcador1");
        Motor.RegistrarEvento("tutorial_juego_1", 1f, "BoingLetra1", "8,9,10,11,12");
        Motor.RegistrarEvento("tutorial_juego_1", 2f, "BoingLetra2", "40,33,26,19,12");
        Motor.RegistrarEvento("tutorial_juego_1", 3f, "BoingLetra3", "35,43,51,59");
        // Step 3: the rival's word.
        Motor.RegistrarEvento("tutorial_juego_3", 0f, "ReiniciarMarcador2");
        Motor.RegistrarEvento("tutorial_juego_3", 1f, "BoingLetra4", "57,58,59,60");
        // Step 6: the tutorial gives way to the match's opening.
        Motor.RegistrarEvento("tutorial_juego_6", 1f, "InicioAnimacionPrePartida");
        // The opening's explosions (shown from the start, never shown again) and the summary's
        // end-of-match power-up bonus.
        Motor.RegistrarEvento("animacion_inicio", 1f, "OcultarExplosion1", null, "UIManagerScript");
        Motor.RegistrarEvento("animacion_inicio", 1f, "OcultarExplosion2", null, "UIManagerScript");
        Motor.RegistrarEvento("resumen_mostrar", 1f, "EventoFinal10", null, "UIManagerScript");
    }

    /// <summary>A private [SerializeField] set as the inspector does.</summary>
    static void Campo(object o, string nombre, object valor) =>
        o.GetType().GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, valor);
}
