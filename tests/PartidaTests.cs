using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The match: from the menu's Play into a match against the served rival.</summary>
public class PartidaTests : Arnes
{
    JuegoManager Juego => Script<JuegoManager>("JuegoManager");
    Crossword Sopa => Crossword.Instance;

    /// <summary>Menu → Play → the opening → the match running, with the player's character.</summary>
    /// <param name="tiemposRival">Replaces the served rival's hit times (the server's answer is kept otherwise).</param>
    void EntrarEnPartida(string personaje = "0", string tiemposRival = null, string personajeRival = null)
    {
        SinTutoriales();
        // Every normal and legendary character is owned, so any index passed in can be played.
        Perfil(u => { u.Personaje = personaje; u.Personajes = "11111111111"; u.Legendarios = "1111"; });
        // The carousel offset is derived from the character index: "0" gives 7 × 120 = 840, "5"
        // gives 240 and "14" gives −840.
        var c = Config; c.selectorPosition = "" + (7 - int.Parse(personaje)) * 120; ConfigManager.GuardarConfig(c);
        Empezar();
        Orden("click Botones EmpezarPartida");
        // The rewrite has to happen after Play has stored PartidaDescargada but before the wait
        // lets the match load it. Only Tiempos and, when given, Personaje are replaced.
        if (tiemposRival != null)
        {
            var rival = JsonMapper.ToObject<Partida>(PlayerPrefs.GetString("PartidaDescargada"));
            rival.Tiempos = tiemposRival;
            rival.Personaje = personajeRival ?? rival.Personaje;
            PlayerPrefs.SetString("PartidaDescargada", JsonMapper.ToJson(rival));
        }
        // Eleven seconds cover the scene change and the opening, after which the board must not be
        // paused.
        Orden("wait 11");
        Assert.False(Sopa.pausaGUI);
    }

    /// <summary>Drags across a hidden word, from its first letter to its last, or backwards.</summary>
    void Arrastrar(PalabraColocada p, bool alReves = false)
    {
        // letras lists the word's tile object names separated by ';', so its first and last
        // entries are the drag endpoints.
        var letras = p.letras.Split(';');
        Orden(alReves ? "drag " + letras.Last() + " " + letras[0] : "drag " + letras[0] + " " + letras.Last());
    }

    /// <summary>
    /// Returns the first placed word not yet found that passes the optional filter. First throws if
    /// there is none.
    /// </summary>
    PalabraColocada Pendiente(Func<PalabraColocada, bool> cual = null) => Sopa.palabrasColocadas.First(p => !p.encontrada && (cual == null || cual(p)));

    /// <summary>Finds words, board after board, until the player has that many gems.</summary>
    void AcertarHasta(int gemas)
    {
        // When every word on the board is found, waiting 1.5 s lets the next board appear before
        // dragging again.
        while (Juego.jug1.gemas < gemas)
            if (Sopa.palabrasColocadas.All(p => p.encontrada)) Orden("wait 1.5");
            else Arrastrar(Pendiente());
    }

    [Fact]
    public void Match_WordsFoundRivalReplayedReportedAndBackToTheMenu()
    {
        EntrarEnPartida();
        var p = Pendiente();
        Arrastrar(p);
        Assert.True(p.encontrada);
        // One hit scores as many gems as the word has letters.
        Assert.Equal(p.palabra.Length, Juego.jug1.gemas);
        Orden("wait 1");
        Assert.Contains("Display1: " + p.palabra.Length, Pantalla());
        // The match runs to its end, and the rival's replayed hits give it gems. With only one
        // word found by the player, the rival is the recorded winner.
        Orden("wait 90");
        Assert.True(Juego.jug2.gemas > 0);
        var partida = JsonMapper.ToObject<Partida>(PlayerPrefs.GetString("UltimaPartida"));
        Assert.Equal("true", partida.Finalizada);
        Assert.Equal("true", partida.Reportada);
        Assert.Equal(Juego.jug2.usuario.UsuarioID, partida.Ganador);
        Assert.Contains("ResumenGemas1: +" + p.palabra.Length, Pantalla());
        Orden("click btnVolverMenu VolverAlMenuPrincipal");
        Orden("wait 3");
        Assert.Equal("MenuPrincipal", Application.loadedLevelName);
        // The finished match is settled on returning to the menu, and Planetas shows the result.
        Assert.Equal("2", UsuarioGuardado.Planetas);
    }

    [Fact]
    public void Board_ReverseDragFinds_OtherDragsDoNot_AllSixGiveANewBoardAndAPerfect()
    {
        EntrarEnPartida(tiemposRival: "45.0");
        var p = Pendiente();
        Arrastrar(p, alReves: true);
        Assert.True(p.encontrada);
        Orden("drag tile_0_0 tile_1_0"); // two letters: no word is that short
        // A drag between unrelated tiles and a second drag over the word already found both leave
        // the score unchanged.
        Orden("drag tile_3_0 tile_5_6");
        Assert.Equal(p.palabra.Length, Juego.jug1.gemas);
        Arrastrar(p);
        Assert.Equal(p.palabra.Length, Juego.jug1.gemas);

        AndroidNativeAudio.Reproducidos.Clear();
        while (Sopa.palabrasColocadas.Any(x => !x.encontrada)) Arrastrar(Pendiente());
        Assert.Contains(AndroidNativeAudio.Reproducidos, s => s.Contains("perfect"));
        Orden("wait 2");
        // After all six words are found, a fresh board of six hidden words appears within two
        // seconds.
        Assert.Equal(6, Sopa.palabrasColocadas.Count(x => !x.encontrada));

        // A tile of the player's word that the rival's word crosses keeps the intersection colour.
        string[] Letras(PalabraColocada x) => x.letras.Split(';');
        // Boards are regenerated until some placed word shares a tile name with another. The
        // player then finds every other word and leaves that one to the rival's replay.
        PalabraColocada Cruzada() => Sopa.palabrasColocadas.FirstOrDefault(x => Sopa.palabrasColocadas.Any(y => y != x && Letras(y).Intersect(Letras(x)).Any()));
        while (Cruzada() == null) Juego.reiniciarTablero();
        var rival = Cruzada();
        while (Sopa.palabrasColocadas.Any(x => !x.encontrada && x != rival)) Arrastrar(Pendiente(x => x != rival));
        while (!rival.encontrada) Orden("wait 0.5");
        Orden("wait 0.2");
        var cruce = Letras(rival).First(t => Sopa.palabrasColocadas.Any(y => y != rival && Letras(y).Contains(t)));
        Assert.Equal(Sopa.correctIntersectionVerde, GameObject.Find(cruce).GetComponent<SpriteRenderer>().color);
    }

    [Theory]
    [InlineData("0")]  // radar: ten idle seconds point at a hidden word
    [InlineData("4")]  // rayos: the first hit strikes six letters
    [InlineData("14")] // tormenta: a new board strikes eight letters
    [InlineData("5")]  // x3: three hits in a row give 9 more gems
    [InlineData("1")]  // final: a hit in the last ten seconds gives 4 more
    [InlineData("12")] // mega sprint: a hit in the last ten seconds gives its letters again
    [InlineData("2")]  // laser: a word starting with a vowel takes 3 gems from the rival
    [InlineData("13")] // cortocircuito: every two seconds a letter goes dark
    [InlineData("9")]  // gemas10: +10% at the end
    [InlineData("11")] // gemas40: +40% at the end
    public void PowerUps_EachOnItsOwnEvents(string personaje)
    {
        EntrarEnPartida(personaje, "45.0");
        int Rayos() => Motor.Activos().Count(g => g.name == "Rayo(Clone)");
        switch (personaje)
        {
            case "0":
                Orden("wait 11");
                Assert.Contains(Juego.powerupJ1.palabra, Sopa.palabrasColocadas.Select(x => x.palabra));
                break;
            case "4":
                Arrastrar(Pendiente());
                Assert.Equal(6, Rayos());
                break;
            case "14":
                Juego.reiniciarTablero();
                Orden("wait 0.7");
                Assert.Equal(8, Rayos());
                break;
            case "5":
                int suma = 0;
                for (int i = 0; i < 3; i++) { var p = Pendiente(); suma += p.palabra.Length; Arrastrar(p); }
                Assert.Equal(suma + 9, Juego.jug1.gemas);
                break;
            case "1":
            case "12":
                Orden("wait 81");
                var q = Pendiente();
                Arrastrar(q);
                // In the last ten seconds, "final" adds a flat 4 gems, while mega sprint adds the
                // word's letter count a second time.
                Assert.Equal(q.palabra.Length + (personaje == "1" ? 4 : q.palabra.Length), Juego.jug1.gemas);
                break;
            case "2":
                // The rival balance is set to 10, and boards are regenerated until some word
                // starts with a vowel. Hitting that word leaves 10 − 3 = 7.
                Juego.jug2.gemas = 10;
                while (!Sopa.palabrasColocadas.Any(x => "AEIOU".Contains(x.palabra[0]))) Juego.reiniciarTablero();
                Arrastrar(Pendiente(x => "AEIOU".Contains(x.palabra[0])));
                Assert.Equal(7, Juego.jug2.gemas);
                break;
            case "13":
                var oscuras = Script<UIManager>("UIManagerScript").letrasCortocircuito;
                int antes = oscuras.Count;
                Orden("wait 4");
                // Four seconds darken two more letters, one every two seconds.
                Assert.Equal(antes + 2, oscuras.Count);
                break;
            default:
                AcertarHasta(20);
                int gemas = Juego.jug1.gemas;
                Orden("wait 90");
                // The bonus uses integer division: 23 gems give 23 + 230/100 = 25 with gemas10,
                // and 23 + 920/100 = 32 with gemas40.
                int esperado = gemas + gemas * (personaje == "9" ? 10 : 40) / 100;
                Assert.Equal("" + esperado, JsonMapper.ToObject<Partida>(PlayerPrefs.GetString("UltimaPartida")).TotalGemas);
                break;
        }
    }

    [Fact]
    public void PowerUps_TheRivalsCharacterActsForTheRival()
    {
        // The three rival hits use character 5 (x3). The rival's gems must equal the letters of
        // the words it found plus the 9-gem bonus, while the player stays at 0.
        EntrarEnPartida("0", "85.0;84.0;83.0", personajeRival: "5");
        Orden("wait 8");
        int palabras = Sopa.palabrasColocadas.Where(p => p.encontrada).Sum(p => p.palabra.Length);
        Assert.Equal(palabras + 9, Juego.jug2.gemas);
        Assert.Equal(0, Juego.jug1.gemas);
        Orden("wait 85");
        Assert.Contains("ResumenPalabras1: 0", Pantalla());
    }

    [Fact]
    public void GameTutorial_FirstMatchShowsItsStepsThenPlays()
    {
        // Aux2 "3" is the state the menu tutorial leaves after its nick step, and Aux1 is left
        // unset. The first match therefore runs the game tutorial, whose five steps store "6" in
        // Aux1.
        var c = Config; c.Aux2 = "3"; c.Idioma = 0; ConfigManager.GuardarConfig(c);
        Empezar();
        Orden("click Botones EmpezarPartida");
        Orden("wait 7");
        Assert.Contains("Desliza el dedo para marcar las palabras que muestra la máquina", Pantalla());
        Orden("wait 3");
        Assert.Contains("TDisplay1: 14", Pantalla());
        for (int i = 0; i < 5; i++) Orden("click PanelTuto BtnSiguienteTuto");
        Assert.Equal("6", Config.Aux1);
        Orden("wait 5");
        Assert.False(Sopa.pausaGUI);
        Orden("wait 95");
        Assert.Contains("txtVolverMenu", Pantalla());
        Assert.Null(GameObject.Find("btnVerVideo")); // hidden while the menu tutorial runs
    }

    [Fact]
    public void AfterTheMatch_VideoFor50_Share_Continue()
    {
        EntrarEnPartida(tiemposRival: "45.0");
        AcertarHasta(30);
        Orden("wait 95");
        int gemas = Juego.jug1.gemas;
        // The video adds 50 to the saved match's total, and returning to the menu credits 3000 +
        // gems + 50.
        Orden("click btnVerVideo MostrarPubliPorGemas");
        Assert.Equal("" + (gemas + 50), JsonMapper.ToObject<Partida>(PlayerPrefs.GetString("UltimaPartida")).TotalGemas);
        Orden("click btnShare ButtonShare");
        Assert.Contains(salida, l => l.Contains("startActivity"));
        // Sharing writes a PNG into the data folder and prints the Android start of the share
        // activity.
        Assert.NotEmpty(Directory.GetFiles(datos, "*.png"));
        Assert.Contains("txtVolverMenu", Pantalla());
        Orden("click btnVolverMenu VolverAlMenuPrincipal");
        Orden("wait 3");
        Assert.Equal("" + (3000 + gemas + 50), UsuarioGuardado.Gemas);
    }

    [Fact]
    public void PauseAndResume_RivalHitsInThePauseAreAppliedAndTimeMovesOn()
    {
        EntrarEnPartida();
        // The match clock is the private field tiempo, read by reflection. It counts down, as the
        // final assertion shows.
        var reloj = typeof(JuegoManager).GetField("tiempo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        float antes = (float)reloj.GetValue(Juego);
        // A rival hit is placed one second ahead on the clock, so it falls inside the 2.2-second
        // pause. It must be applied on resume, and the clock must have advanced by at least two
        // seconds.
        Juego.partidaJ2.Tiempos = (antes - 1).ToString("F1");
        Orden("pause");
        Orden("wait 2.2");
        Orden("resume");
        Assert.True(Juego.jug2.gemas > 0);
        Assert.True((float)reloj.GetValue(Juego) <= antes - 2);
    }
}
