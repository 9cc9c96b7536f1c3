// The start's "MenuPrincipal" scene: the objects that carry the menu's scripts, with their
// inspector values and references. Art is left to the engine stand-in's placeholders.
using UnityEngine;
using UnityEngine.UI;

public static partial class Escenas
{
    /// <summary>Every sound key the code plays in either scene, as AudioManager's file list.</summary>
    static readonly string[] Sonidos = { "boton", "cerrar_popup", "abrir_regalo", "acierto_rival", "collect1", "collect2", "collect3",
        "derrota", "empate", "victoria", "monedas", "pagar", "recompensa", "recompensa2", "aparecer_tablero", "bandera", "tiempo",
        "perfect", "estelax3", "laser", "rayo" };

    /// <summary>
    /// Builds the scene's "SonidoManager" and is called once per scene with its name. soundFiles
    /// follows the order of Sonidos, each key turned into a path: "boton" becomes "sfx/boton.ogg".
    /// A single child "Musica" AudioSource, set to loop, is the only music track.
    /// </summary>
    static AudioManager Audio(string escena)
    {
        var g = Objeto("SonidoManager");
        var audio = g.AddComponent<AudioManager>();
        audio.escena = escena;
        audio.soundFiles = System.Array.ConvertAll(Sonidos, s => "sfx/" + s + ".ogg");
        var musica = Objeto("Musica", g).AddComponent<AudioSource>();
        musica.loop = true;
        audio.musicas = new[] { musica };
        return audio;
    }

    /// <summary>
    /// Creates every object first and assigns the cross-references only at the end, once all
    /// targets exist.
    /// </summary>
    public static void ConstruirMenu()
    {
        var audio = Audio("MenuPrincipal");
        var menu = Objeto("MenuPrincipal");
        var ui = Objeto("UIManager").AddComponent<UIMenuManager>();
        var botones = Objeto("Botones").AddComponent<BotonesMenuController>();
        var php = Objeto("PHPMenuManager").AddComponent<PHPMenuManager>();
        Objeto("IAPManager").AddComponent<IAPManager>();
        var publi = Objeto("PubliGoogle").AddComponent<PubliGoogle>();
        publi.initEnergia = publi.initIntervalo = true;

        // Heads-up buttons and the carousel (screen pixels)
        var canvasMenu = Objeto("CanvasMenu").AddComponent<Canvas>();
        // btn_play and btn_obtener share the point (540, 500); UIMenuManager.ActivarBtnPlay and
        // DesactivarBtnPlay keep just one of them active at a time.
        var btnPlay = Objeto("btn_play", canvasMenu.gameObject, 540, 500);
        btnPlay.AddComponent<Button>();
        var btnObtener = Objeto("btn_obtener", canvasMenu.gameObject, 540, 500);
        btnObtener.AddComponent<Button>();
        Objeto("btn_regalo", canvasMenu.gameObject, 900, 500);
        Objeto("btn_ranking", Objeto("Nick", canvasMenu.gameObject), 200, 1700);
        // Sits at the same point as ContenedorSelector, so the carousel's zero offset is this
        // centre.
        Objeto("centro_selector", null, 540, 900);
        // The carousel moves along x inside its frame, so its collider spans every offset.
        var selectorObj = Tocable("Selector", Objeto("ContenedorSelector", null, 540, 900), 0, 0, 5000, 300);
        // Slot i sits at x = (i - 7) * 120 relative to the carousel, so slot 0 is at -840, slot 7
        // at 0 and slot 14 at 840. All 15 fall well inside the 5000-wide collider.
        for (int i = 0; i < 15; i++) Objeto("slot" + i, selectorObj, (i - 7) * 120, 0).AddComponent<Button>();
        var plantillaPowerup = Objeto("powerup", null, -1000, -1000);
        plantillaPowerup.AddComponent<PowerUp>();
        Objeto("imgPowerup", plantillaPowerup).AddComponent<Button>();
        var selector = selectorObj.AddComponent<SelectorPersonaje>();
        selectorObj.AddComponent<gridsnap>();

        // Tutorial canvas
        var canvasTuto = Objeto("CanvasTuto").AddComponent<Canvas>();
        // UIMenuManager reaches this script through canvasTuto.GetComponent<TutoMenuScript>(), and
        // its Awake hides the whole canvas.
        var tuto = canvasTuto.gameObject.AddComponent<TutoMenuScript>();
        Texto("texto_tuto", canvasTuto.gameObject);
        var nick = Tocable("InputNick", canvasTuto.gameObject, 540, 1000, 400, 100);
        Texto("txt_input", nick);
        nick.AddComponent<TextBox>();
        tuto.inputText = nick;
        tuto.oscuroTuto = Objeto("oscuro_tuto", canvasTuto.gameObject);
        tuto.btnOk = Objeto("btn_ok_tuto", canvasTuto.gameObject);
        // GameObject.Find sees only active objects, so this works because btn_ranking and its
        // parent "Nick" were created active above. UpdateBotonLiga later finds the three ind_
        // children by these exact names.
        tuto.btnRanking = GameObject.Find("btn_ranking");
        tuto.btnRankingInd1 = Objeto("ind_sube", tuto.btnRanking);
        tuto.btnRankingInd2 = Objeto("ind_baja", tuto.btnRanking);
        tuto.btnRankingInd3 = Objeto("ind_igual", tuto.btnRanking);
        tuto.mano1 = Objeto("mano1", canvasTuto.gameObject);
        tuto.mano2 = Objeto("mano2", canvasTuto.gameObject);
        tuto.mano3 = Objeto("mano3", canvasTuto.gameObject);

        // Popups that hold project scripts
        var opciones = Objeto("popup_options");
        // MUSICA goes at x 300 and SONIDO at x 700. The Spanish label is the LM key that
        // SetearTextPorDefecto translates.
        foreach (var (nombre, clave) in new[] { ("check_musica", "MUSICA"), ("check_sonido", "SONIDO") })
        {
            var c = Tocable(nombre, opciones, clave == "MUSICA" ? 300 : 700, 1000);
            Texto("txt", c);
            var check = c.AddComponent<CheckBox>();
            check.clave = clave;
            check.label = clave == "MUSICA" ? "Música" : "Sonido";
        }
        var idiomas = Objeto("idiomas", opciones);
        // clave is the language index as text; MostrarPopupOptions converts it with
        // Convert.ToInt32 and compares it with config.Idioma to mark the active option.
        foreach (var (nombre, clave) in new[] { ("opt_es", "0"), ("opt_en", "1") })
        {
            var o = Tocable(nombre, idiomas, clave == "0" ? 300 : 700, 800);
            Objeto("sombra", o);
            var opt = o.AddComponent<OptButton>();
            opt.clave = clave;
        }
        var banderas = Objeto("popup_banderas");
        Texto("HistoriaBanderas", banderas);
        var contenedor = Objeto("ContenedorBanderas", banderas);
        // The 20 flags form 5 columns by 4 rows at x = 140 + (i % 5) * 200 and y = 1400 - (i / 5)
        // * 200. For example, i = 7 gives (540, 1200).
        for (int i = 0; i < 20; i++)
        {
            var slot = Objeto("slot_bandera" + i, contenedor);
            Tocable("bandera" + i, slot, 140 + (i % 5) * 200, 1400 - (i / 5) * 200).AddComponent<SelectorBanderasScript>();
            Objeto("Sombra", slot);
        }
        contenedor.AddComponent<PopupBanderasController>();
        Tocable("btn_recompensa", Objeto("popup_recompensa"), 540, 700, 300, 120).AddComponent<RecompensaScript>();
        // A 400 by 400 tap area. UIMenuManager.MostrarPopupRegalo resets its RegaloScript to
        // closed each time it is shown.
        var regalo = Tocable("popup_regalo", null, 540, 960, 400, 400);
        regalo.AddComponent<RegaloScript>();
        var tooltips = Objeto("Tooltips").AddComponent<Tooltips>();
        tooltips.tooltipNivel = Tooltip("tooltip_nivel");
        tooltips.tooltipEnergia = Tooltip("tooltip_energia");
        tooltips.tooltipGemas = Tooltip("tooltip_gemas");
        // Three gem and three lightning objects, each with EfectoGemasFly, become UIMenuManager's
        // gemasEfectoFly and rayosEfectoFly.
        var gemas = new GameObject[3];
        var rayos = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            (gemas[i] = Objeto("gema" + i)).AddComponent<EfectoGemasFly>();
            (rayos[i] = Objeto("rayo" + i)).AddComponent<EfectoGemasFly>();
        }

        // The MenuPrincipalManager added here is the single menu object shared below by the
        // selector, tutorial, PHP manager, ads and buttons.
        ui.menu = menu.AddComponent<MenuPrincipalManager>();
        selector.menu = ui.menu;
        ui.selector = selector;
        ui.canvasMenu = canvasMenu;
        ui.canvasTuto = canvasTuto;
        ui.audio = audio;
        ui.btn_play = btnPlay;
        ui.btn_obtener = btnObtener;
        ui.popup_regalo = regalo;
        ui.popup_ranking = Objeto("popup_ranking");
        ui.popup_ranking_general = Objeto("popup_ranking_general");
        ui.posicionLigaGeneral = Texto("txt_posicion_liga_general", canvasMenu.gameObject);
        ui.gemasEfectoFly = gemas;
        ui.rayosEfectoFly = rayos;
        tuto.uiMenu = ui;
        tuto.menu = ui.menu;
        ui.menu.UIMenu = ui;
        ui.menu.php = php;
        php.menuPPL = ui.menu;
        publi.menuManager = ui.menu;
        botones.uiMenu = ui;
        botones.phpManager = php;
        botones.audioManager = audio;
        botones.publiGoogle = publi;
        botones.menuManager = ui.menu;
    }

    /// <summary>
    /// Creates the tooltip inactive at the origin, so GameObject.Find cannot reach it. Its children
    /// "titulo" and "texto" are plain EasyFontTextMesh texts.
    /// </summary>
    static GameObject Tooltip(string nombre)
    {
        var t = Objeto(nombre, null, 0, 0, false);
        Texto("titulo", t);
        Texto("texto", t);
        return t;
    }
}
