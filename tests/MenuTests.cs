using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>What a player does in the menu, each through the start's typed commands.</summary>
public class MenuTests : Arnes
{
    [Fact]
    public void MenuStart_SettlesAWonMatchAndCountsItsGemsUp()
    {
        SinTutoriales();
        // A finished, reported match that the player won (Ganador equals UsuarioID) and that is
        // worth 40 gems is left pending, so the menu start settles it: 3000 + 40 gives the
        // asserted 3040, and the pending entry is emptied so it cannot be counted twice.
        PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(new Partida { UsuarioID = "1000", Ganador = "1000", Finalizada = "true", Reportada = "true", TotalGemas = "40" }));
        Empezar();
        Orden("wait 3");
        Assert.Equal("4", UsuarioGuardado.Planetas);
        Assert.Equal("5", UsuarioGuardado.Victorias);
        Assert.Equal("3040", UsuarioGuardado.Gemas);
        Assert.Equal("", PlayerPrefs.GetString("UltimaPartida"));
        Assert.Contains("txtEnergiaHud: 6/6", Pantalla());
        Assert.NotNull(Config.FechaFinLiga);
    }

    [Fact]
    public void MenuTutorial_ShortNickKeepsTheOldOne_ThenGiftAndLeagueSteps()
    {
        // SinTutoriales is not called here, so the first run writes default settings and the menu
        // tutorial starts at its first step.
        Empezar();
        Orden("click CanvasTuto BtnSiguienteTuto");
        Orden("tap InputNick");
        // "Al" is too short to replace the nick, so the saved Nick stays "Viajero". The step still
        // advances and stores "3" in Aux2.
        Orden("type Al");
        Orden("click CanvasTuto BtnSiguienteTuto");
        Assert.Equal("Viajero", UsuarioGuardado.Nick);
        Assert.Equal("3", Config.Aux2);

        var c = Config; c.Aux1 = "6"; ConfigManager.GuardarConfig(c); // the game tutorial was played
        // The second start resumes the menu tutorial from the Aux2 value stored by the first run
        // rather than from the beginning.
        Empezar();
        Orden("wait 2");
        Orden("click CanvasTuto BtnSiguienteTuto");
        // The tutorial step raises the balance to 4000 before the gift, and the gift's 1000 brings
        // it back to 3000. The prize is asserted to be the flag at index 2 of Banderas.
        Assert.Equal("4000", UsuarioGuardado.Gemas);
        Orden("click Botones MostrarPopupRegalo");
        Orden("tap popup_regalo");
        Orden("wait 3");
        Orden("click Botones CerrarRegalo");
        Assert.Equal('1', UsuarioGuardado.Banderas[2]);
        Assert.Equal("3000", UsuarioGuardado.Gemas);
        Orden("click CanvasTuto BtnSiguienteTuto");
        Orden("click Botones MostrarPopupRanking");
        Orden("wait 1");
        Orden("click Botones CerrarPopupRanking");
        Orden("click CanvasTuto BtnSiguienteTuto");
        // "9" in Aux2, together with "6" in Aux1, is the same pair that SinTutoriales writes for a
        // player who has finished both tutorials.
        Assert.Equal("9", Config.Aux2);
        Assert.DoesNotContain("texto_tuto", Pantalla());
    }

    [Fact]
    public void Play_SpendsEnergyAndLoadsTheMatchAgainstTheServedRival()
    {
        SinTutoriales();
        Empezar();
        // Play spends one energy unit (6/6 to 5/6) and stores the rival's match under
        // PartidaDescargada before the scene changes. The rival must be another user than the
        // player's "1000".
        Orden("click Botones EmpezarPartida");
        var rival = JsonMapper.ToObject<Partida>(PlayerPrefs.GetString("PartidaDescargada"));
        Assert.NotEqual("1000", rival.UsuarioID);
        Assert.Contains("txtEnergiaHud: 5/6", Pantalla());
        Assert.Null(GameObject.Find("Cargando")); // the loading indicator is hidden again
        Orden("wait 7");
        Assert.Equal("SopaLetras", Application.loadedLevelName);
    }

    [Fact]
    public void Play_WithoutEnergyOpensTheEnergyPopup()
    {
        SinTutoriales();
        // An energy time 100 minutes ahead leaves no energy at all, so Play only opens the energy
        // popup and the menu scene stays loaded.
        var c = Config; c.HoraEnergia = DateTime.Now.AddMinutes(100); ConfigManager.GuardarConfig(c);
        Empezar();
        Orden("click Botones EmpezarPartida");
        Assert.Contains("popup_energia", Pantalla());
        Assert.Equal("MenuPrincipal", Application.loadedLevelName);
    }

    [Fact]
    public void Energy_BuysTheMissingUnitsWithGems()
    {
        SinTutoriales();
        // With the energy time 40 minutes ahead, the HUD starts at 3/6. Filling the three missing
        // units costs 3000 − 2820 = 180 gems.
        var c = Config; c.HoraEnergia = DateTime.Now.AddMinutes(40); ConfigManager.GuardarConfig(c);
        Empezar();
        Assert.Contains("txtEnergiaHud: 3/6", Pantalla());
        Orden("click Botones MostrarPopupEnergia");
        Orden("click Botones ComprarEnergia");
        Orden("wait 2");
        Assert.Contains("txtEnergiaHud: 6/6", Pantalla());
        Assert.Equal("2820", UsuarioGuardado.Gemas);
    }

    [Fact]
    public void Energy_RefusedWithoutGemsOrWhenFull_VideoGivesEnergy()
    {
        SinTutoriales();
        // 100 gems is not enough for that purchase. The video instead adds one unit, taking energy
        // from 3 to 4.
        ConGemas(100);
        var c = Config; c.HoraEnergia = DateTime.Now.AddMinutes(40); ConfigManager.GuardarConfig(c);
        Empezar();
        Orden("click Botones ComprarEnergia");
        Assert.Contains("No tienes suficientes gemas para comprar energía", Pantalla());
        Orden("click Botones MostrarPubliPorEnergia");
        Assert.Equal(4, Config.Energia);
        Assert.DoesNotContain(salida, l => l.Contains("cancelado")); // the close after the reward is no cancel

        // The data folder is switched to a second, empty one and the preferences are reloaded. The
        // next start then runs on fresh defaults with full energy, where buying is refused as
        // "Energía Completa".
        Environment.SetEnvironmentVariable("SOPA_DATOS", datos + "-lleno");
        PlayerPrefs.Recargar();
        SinTutoriales();
        Empezar();
        Orden("click Botones ComprarEnergia");
        Assert.Contains("Energía Completa", Pantalla());
    }

    [Fact]
    public void Gift_ServerPrizeBecomesOwnedAndCostsAThousand()
    {
        SinTutoriales();
        Empezar();
        var antes = UsuarioGuardado;
        Orden("click Botones MostrarPopupRegalo");
        Orden("wait 3");
        var despues = UsuarioGuardado;
        Assert.Equal("2000", despues.Gemas);
        // The gift turns exactly one more entry of either Banderas or Personajes into '1',
        // whichever kind the server awarded.
        Assert.True(despues.Banderas.Count(ch => ch == '1') + despues.Personajes.Count(ch => ch == '1')
            == antes.Banderas.Count(ch => ch == '1') + antes.Personajes.Count(ch => ch == '1') + 1);
        Assert.Contains("popup_regalo", Pantalla());
    }

    [Fact]
    public void Gift_RefusedWithoutEnoughGems()
    {
        SinTutoriales();
        // 900 is below the gift's 1000 cost, so the gift is refused and the balance stays 900.
        ConGemas(900);
        Empezar();
        Orden("click Botones MostrarPopupRegalo");
        Assert.Contains("No tienes suficientes gemas para abrir un regalo", Pantalla());
        Assert.Equal("900", UsuarioGuardado.Gemas);
    }

    [Fact]
    public void Characters_CarouselSavesOwnedChoice_LockedOffersObtain_BuyWithGems()
    {
        SinTutoriales();
        ConGemas(20000);
        Empezar();
        // Dragging a slot onto the selector centre selects that character. Character 3 is not
        // owned, so the popup offers obtaining instead of playing.
        Orden("drag slot3 centro_selector");
        Assert.Contains("Personaje bloqueado", Pantalla());
        Assert.Contains("txt_obtener", Pantalla());
        Assert.DoesNotContain("txt_jugar", Pantalla());
        Orden("click Botones ObtenerPersonaje");
        Orden("click Botones OkObtenerPersonaje");
        Orden("wait 3");
        Assert.Equal('1', UsuarioGuardado.Personajes[3]);
        // The purchase costs 20000 − 10000 = 10000 gems and marks index 3 of Personajes as owned.
        Assert.Equal("10000", UsuarioGuardado.Gemas);
        Orden("drag slot0 centro_selector");
        // The selection is dragged away and back, and the owned character 3 is then saved as
        // Personaje.
        Orden("drag slot3 centro_selector");
        Assert.Equal("3", UsuarioGuardado.Personaje);

        Empezar();
        Orden("wait 2");
        // The restart reads the saved choice back into the selector.
        Assert.Equal("3", Script<SelectorPersonaje>("Selector").selec);
    }

    [Fact]
    public void Characters_LegendaryGoesToTheStoreWhichAnswersUnpaid_PowerUpInfo()
    {
        SinTutoriales();
        Empezar();
        Orden("drag slot12 centro_selector");
        Orden("click Botones ObtenerPersonaje");
        Orden("click Botones OkObtenerPersonaje");
        Orden("wait 1");
        // The legendary character goes through the store product "legendario1". The store does not
        // pay, so Legendarios stays all zeros.
        Assert.Contains("legendario1", Tienda.Intentos);
        Assert.Equal("0000", UsuarioGuardado.Legendarios);
        // The power-up popup is opened by sending its message to the slot's power-up child
        // directly, not through a drag.
        GameObject.Find("slot12").transform.Find("powerup(Clone)").SendMessage("AbrirPopupPowerup");
        Assert.Contains("popup_powerup", Pantalla());
    }

    [Fact]
    public void GemShop_UnpaidFails_PaidIsReportedShownAndResentUntilOk()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones MostrarPopupCompra");
        // A purchase that is not paid changes nothing: the balance stays 3000.
        Orden("click Botones Comprar2500Gemas");
        Orden("wait 1");
        Assert.Equal("3000", UsuarioGuardado.Gemas);

        Environment.SetEnvironmentVariable("SOPA_SERVIDOR", "http://127.0.0.1:9");
        Tienda.PagarParaPrueba("2500g", "T-1");
        Orden("wait 1");
        Assert.Contains("T-1", PlayerPrefs.GetString("CompraIAP"));

        Empezar();
        Orden("wait 3");
        Assert.Equal("", PlayerPrefs.GetString("CompraIAP"));
        Assert.Contains("+2500", Pantalla());
        Orden("tap btn_recompensa");
        Orden("wait 3");
        Assert.Equal("5500", UsuarioGuardado.Gemas);
    }

    [Fact]
    public void VideoForGems_Gives50AndStartsTheThreeHourWait()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones VerVideoPorGemas");
        Orden("wait 1");
        Orden("tap btn_recompensa");
        Orden("wait 3");
        Assert.Equal("3050", UsuarioGuardado.Gemas);
        // The video starts a wait of about three hours. The HUD therefore shows 02:59 shortly
        // after.
        Assert.True(Config.HoraIntervalo > DateTime.Now.AddHours(2.9));
        Assert.Contains("txtTiempoVideoHud: 02:59", Pantalla());
    }

    [Fact]
    public void LeagueRanking_RewardOfTheEndedLeagueOnceThenTheTableWithThePlayersRowAndCountdown()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones MostrarPopupRanking");
        Orden("wait 1");
        Assert.Contains("txt_cantidad: +800", Pantalla()); // third of six in the ended league
        Orden("tap btn_recompensa");
        Orden("wait 3");
        Assert.Equal("3800", UsuarioGuardado.Gemas);
        Assert.Contains("popup_ranking", Pantalla());
        Orden("click Botones CerrarPopupRanking");
        Orden("click Botones MostrarPopupRanking");
        Orden("wait 2");
        var p = Pantalla();
        // A second opening shows no reward popup, so the ended league's reward is paid only once.
        Assert.DoesNotContain("popup_recompensa", p);
        Assert.Contains("popup_ranking", p);
        Assert.Contains("Viajero", p.Split('\n').First(l => l.Contains("txt_nicks")));
        Assert.Contains("txt_timer: Termina en", p);
        // The ranking row of the player must be found among the nicks and marked by the active
        // underline object.
        Assert.True(GameObject.Find("subrayador").activeSelf);
    }

    [Fact]
    public void WorldRanking_TopTenAndThePlayersOwnRow()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones MostrarPopupRankingGeneral");
        Orden("wait 1");
        var p = Pantalla();
        // The nicks line holds the names after its colon, separated by single spaces, and the
        // count must be exactly ten.
        Assert.Equal(10, p.Split('\n').First(l => l.Contains("txt_nicks")).Split(':')[1].Trim().Split(' ').Length);
        Assert.Contains("txt_nick_usuario: Viajero", p);
    }

    [Fact]
    public void Options_SoundSavedAndLanguageRetextsTheMenu()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones MostrarPopupOptions");
        Orden("tap check_musica");
        Assert.False(Config.Musica);
        // Choosing English retexts the visible menu at once ("PLAY") and saves Idioma 1. Spanish
        // switches it back.
        Orden("tap opt_en");
        Assert.Contains("txt_jugar: PLAY", Pantalla());
        Assert.Equal(1, Config.Idioma);
        Orden("tap opt_es");
        Assert.Contains("txt_jugar: JUGAR", Pantalla());
        Orden("tap opt_en");
        Orden("click Botones CerrarPopupOptions");
        Orden("click Tooltips MostrartooltipNivel");
        Assert.Contains("titulo: LEVEL", Pantalla());
        Orden("click Botones MostrarPopupRanking");
        Orden("tap btn_recompensa"); // the ended league's reward comes first
        Orden("wait 2");
        var cuentaAtras = Array.Find(Pantalla().Split('\n'), l => l.Contains("txt_timer"));
        Assert.Contains("Ends in", cuentaAtras);
        // The English countdown must be free of the Spanish unit "seg".
        Assert.DoesNotContain("seg", cuentaAtras);
    }

    [Fact]
    public void Flags_PickingAnUnlockedFlagSavesIt()
    {
        SinTutoriales();
        // The first four entries become "0101", so flags 1 and 3 are owned. Picking one saves it,
        // updates the shown flag sprite and closes the popup.
        Perfil(u => u.Banderas = "0101" + u.Banderas.Substring(4));
        Empezar();
        Orden("click Botones MostrarPopupBanderas");
        Assert.Contains("HistoriaBanderas: 1/9", Pantalla());
        Orden("tap bandera0");
        Assert.Equal("1", UsuarioGuardado.Bandera);
        Orden("tap bandera3");
        Assert.Equal("3", UsuarioGuardado.Bandera);
        Assert.Equal("3", GameObject.Find("banderaSeleccionada").GetComponent<SpriteRenderer>().sprite.name);
        Assert.DoesNotContain("popup_banderas", Pantalla());

        // Fewer than twenty shown flags still make a page.
        Perfil(u => u.Banderas = "0101000000" + new string('2', 190));
        // The string holds 10 + 190 = 200 entries, and all entries after the first ten are '2'.
        Empezar();
        Orden("click Botones MostrarPopupBanderas");
        Assert.Contains("HistoriaBanderas: 1/1", Pantalla());
        Orden("tap bandera1");
        Assert.Equal("1", UsuarioGuardado.Bandera);
    }

    [Fact]
    public void RateRewardOnce_SocialLinks_Tooltips_About()
    {
        SinTutoriales();
        Empezar();
        Orden("click Botones GoToRate");
        Orden("wait 3");
        Orden("tap btn_recompensa");
        Orden("wait 3");
        // The rating reward adds 2000 to the sample 3000, and Aux7 records that it was given.
        Assert.Equal("5000", UsuarioGuardado.Gemas);
        Assert.True(Config.Aux7);
        Orden("click Botones GoToInstagram");
        // Opening a link is checked through the last URL recorded by Application.
        Assert.Equal(Utils.URL_INSTAGRAM, Application.UrlsAbiertas.Last());
        Orden("click Tooltips MostrartooltipGemas");
        Assert.Contains("GEMAS", Pantalla());
        Orden("click Botones MostrarPopupAbout");
        Assert.Contains("popup_about", Pantalla());
    }
}
