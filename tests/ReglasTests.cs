using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths the menu and the match rest on.</summary>
public class ReglasTests : Arnes
{
    /// <summary>
    /// With the language set to English, the expected English text comes from the table, a key with
    /// no entry comes back unchanged, and null comes back as null; switching back to Spanish
    /// returns the key itself.
    /// </summary>
    [Fact]
    public void LM_SpanishIsTheKey_EnglishFromTheTable_MissingKeysStayAsTheyAre()
    {
        LM.LoadLanguagesFile("Languages");
        LM.setIdioma(Utils.IDIOMA_INGLES);
        Assert.Equal("PLAY", LM.Text("JUGAR"));
        Assert.Equal("s", LM.Text("seg"));
        Assert.Equal("sin traducción", LM.Text("sin traducción"));
        Assert.Null(LM.Text(null));
        LM.setIdioma(Utils.IDIOMA_ESPANYOL);
        Assert.Equal("JUGAR", LM.Text("JUGAR"));
    }

    [Fact]
    public void Rewards_LeagueThenDailyAreCountedUpOnce()
    {
        SinTutoriales();
        // Both rewards are pending at once, and the test expects the league one (500) to be shown
        // before the daily one (100).
        Perfil(u => { u.Recompensa = "100"; u.RecompensaLiga = "500"; });
        Empezar();
        Assert.Contains("txt_cantidad: +500", Pantalla());
        Orden("tap btn_recompensa");
        Assert.Contains("txt_cantidad: +100", Pantalla());
        Orden("tap btn_recompensa");
        // Waits before reading the HUD so that the gem count has time to finish counting up.
        Orden("wait 3");
        Assert.Contains("txtGemasHud: 3000", Pantalla());
        Assert.Equal("3000", UsuarioGuardado.Gemas);

        // Starting again must not show the popup, so a claimed reward has to be stored as claimed
        // and not be paid twice.
        Empezar();
        Assert.DoesNotContain("popup_recompensa", Pantalla());
        Assert.Contains("txtGemasHud: 3000", Pantalla());
    }

    [Fact]
    public void Carousel_SnapsToTheNearestSlotAndStopsAtTheEnds()
    {
        SinTutoriales();
        Empezar();
        var selector = GameObject.Find("Selector").transform;
        Orden("drag slot0 slot14");
        Assert.Equal(840f, selector.localPosition.x);
        Orden("drag slot14 slot0");
        Assert.Equal(-840f, selector.localPosition.x);
        // The selector is already at the left end, so dragging further left leaves it at -840.
        Orden("drag slot7 slot0");
        Assert.Equal(-840f, selector.localPosition.x);
        Orden("drag slot0 centro_selector");
        Orden("drag centro_selector flecha_izq");
        Assert.Equal(360f, selector.localPosition.x);
        Assert.Equal("4", Script<SelectorPersonaje>("Selector").selec);
    }

    [Fact]
    public void NetworkFailure_PlayShowsTheErrorAndKeepsTheEnergy()
    {
        SinTutoriales();
        Empezar();
        // Points the server setting at an address the test expects to fail, so the play request
        // errors out.
        Environment.SetEnvironmentVariable("SOPA_SERVIDOR", "http://127.0.0.1:9");
        Orden("click Botones EmpezarPartida");
        Assert.Contains("Fallo de red", Pantalla());
        // The energy is expected to stay at 6 and the scene to stay on the menu.
        Assert.Equal(6, Config.Energia);
        Assert.Equal("MenuPrincipal", Application.loadedLevelName);
    }

    [Fact]
    public void UnfinishedMatch_CountsAsALossAndIsReported()
    {
        SinTutoriales();
        var p = new Partida { UsuarioID = "1000", Nick = "Viajero", Tiempos = "", Personaje = "0", Bandera = "1", Planetas = "3", Finalizada = "false", Reportada = "false" };
        // The fields are joined in this order, and Ganador is left null, so it adds an empty
        // string to the hashed text.
        p.Hash = Utils.CrearHash(p.UsuarioID + p.Nick + p.Tiempos + p.Personaje + p.Bandera + p.Planetas + p.Ganador + p.Finalizada);
        PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(p));
        Empezar();
        Orden("wait 1");
        Assert.Equal("2", UsuarioGuardado.Planetas);
        Assert.Equal("3", UsuarioGuardado.Derrotas);
        Assert.Equal("", PlayerPrefs.GetString("UltimaPartida"));

        // A report lost on the network keeps the match for the next start.
        PlayerPrefs.SetString("UltimaPartida", JsonMapper.ToJson(p));
        Environment.SetEnvironmentVariable("SOPA_SERVIDOR", "http://127.0.0.1:9");
        // Runs the start-up again with the failing server, and the unreported match is expected to
        // stay saved.
        Inicio.Preparar();
        Orden("wait 1");
        Assert.NotEqual("", PlayerPrefs.GetString("UltimaPartida"));
    }
}
