/*
 * Runs a scripted tutorial on a small demo board. Start writes the word labels and the fixed tile
 * letters for Spanish or for any other language, then sets up the shared punch-scale options. The
 * BoingLetra callbacks bounce the listed tiles, add their count to one of two score counters, tint
 * the matching word label and, for words 1–3, fire hit effects through the JuegoManager in juego.
 * BtnSiguienteTuto walks a step counter that swaps the tutorial text, sets demo scores, plays
 * Animator states and finally saves progress, so juego must be assigned before word 1–3 callbacks
 * or step 6 run.
 */
using UnityEngine;
using System.Collections;

public class TutoScript : MonoBehaviour {

    /// <summary>
    /// iTween options filled at the end of Start and passed to every PunchScale in BoingLetra.
    /// </summary>
    Hashtable hashBoing = new Hashtable();
    /// <summary>
    /// Letter total for words 1–3, shown on TDisplay1; marcador2 below does the same for word 4 and
    /// above on TDisplay2.
    /// </summary>
    int marcador1;
    int marcador2;
    int npalabra;
    /// <summary>
    /// Line width passed to Utils.formatearTexto when wrapping each tutorial sentence.
    /// </summary>
    int CARACTERES_POR_LINEA = 23;
    /// <summary>
    /// -1 means the step has not yet been read from config; the first button press replaces it with
    /// Aux1.
    /// </summary>
    int estadoTuto = -1;
    public JuegoManager juego;

	// Use this for initialization
	void Start ()
    {
        // Some tiles are shared by two words, so both language sets keep matching letters there.
        // Tile 12 ends the row 8–12 and the column 40, 33, 26, 19, 12 (step -7): FÁCIL and RIVAL
        // both end in L, HAPPY and FUNNY in Y. Tile 59 ends the column 35, 43, 51, 59 (step 8) and
        // is the third tile of the row 57–60, so GEMA/AZAR share A and GEMS/EASY share S.
        if (ConfigManager.CargarConfig().Idioma == Utils.IDIOMA_ESPANYOL)
        {
            GameObject.Find("Tpalabra1").GetComponent<EasyFontTextMesh>().Text = "LETRAS";
            GameObject.Find("Tpalabra2").GetComponent<EasyFontTextMesh>().Text = "SOPA";
            GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().Text = "FÁCIL";
            GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().Text = "GEMA";
            GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().Text = "AZAR";
            GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().Text = "RIVAL";
            GameObject.Find("Ttile_0_0 (8)").GetComponentInChildren<TextMesh>().text = "F";
            GameObject.Find("Ttile_0_0 (9)").GetComponentInChildren<TextMesh>().text = "Á";
            GameObject.Find("Ttile_0_0 (10)").GetComponentInChildren<TextMesh>().text = "C";
            GameObject.Find("Ttile_0_0 (11)").GetComponentInChildren<TextMesh>().text = "I";
            GameObject.Find("Ttile_0_0 (12)").GetComponentInChildren<TextMesh>().text = "L";

            GameObject.Find("Ttile_0_0 (40)").GetComponentInChildren<TextMesh>().text = "R";
            GameObject.Find("Ttile_0_0 (33)").GetComponentInChildren<TextMesh>().text = "I";
            GameObject.Find("Ttile_0_0 (26)").GetComponentInChildren<TextMesh>().text = "V";
            GameObject.Find("Ttile_0_0 (19)").GetComponentInChildren<TextMesh>().text = "A";
            GameObject.Find("Ttile_0_0 (12)").GetComponentInChildren<TextMesh>().text = "L";

            GameObject.Find("Ttile_0_0 (35)").GetComponentInChildren<TextMesh>().text = "G";
            GameObject.Find("Ttile_0_0 (43)").GetComponentInChildren<TextMesh>().text = "E";
            GameObject.Find("Ttile_0_0 (51)").GetComponentInChildren<TextMesh>().text = "M";
            GameObject.Find("Ttile_0_0 (59)").GetComponentInChildren<TextMesh>().text = "A";

            GameObject.Find("Ttile_0_0 (57)").GetComponentInChildren<TextMesh>().text = "A";
            GameObject.Find("Ttile_0_0 (58)").GetComponentInChildren<TextMesh>().text = "Z";
            // Rewrites tile 59 with the same letter already set for the column word above.
            GameObject.Find("Ttile_0_0 (59)").GetComponentInChildren<TextMesh>().text = "A";
            GameObject.Find("Ttile_0_0 (60)").GetComponentInChildren<TextMesh>().text = "R";
        }
        else
        {
            GameObject.Find("Tpalabra1").GetComponent<EasyFontTextMesh>().Text = "SEARCH";
            GameObject.Find("Tpalabra2").GetComponent<EasyFontTextMesh>().Text = "WORD";
            GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().Text = "HAPPY";
            GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().Text = "GEMS";
            GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().Text = "EASY";
            GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().Text = "FUNNY";
            GameObject.Find("Ttile_0_0 (8)").GetComponentInChildren<TextMesh>().text = "H";
            GameObject.Find("Ttile_0_0 (9)").GetComponentInChildren<TextMesh>().text = "A";
            GameObject.Find("Ttile_0_0 (10)").GetComponentInChildren<TextMesh>().text = "P";
            GameObject.Find("Ttile_0_0 (11)").GetComponentInChildren<TextMesh>().text = "P";
            GameObject.Find("Ttile_0_0 (12)").GetComponentInChildren<TextMesh>().text = "Y";

            GameObject.Find("Ttile_0_0 (40)").GetComponentInChildren<TextMesh>().text = "F";
            GameObject.Find("Ttile_0_0 (33)").GetComponentInChildren<TextMesh>().text = "U";
            GameObject.Find("Ttile_0_0 (26)").GetComponentInChildren<TextMesh>().text = "N";
            GameObject.Find("Ttile_0_0 (19)").GetComponentInChildren<TextMesh>().text = "N";
            GameObject.Find("Ttile_0_0 (12)").GetComponentInChildren<TextMesh>().text = "Y";

            GameObject.Find("Ttile_0_0 (35)").GetComponentInChildren<TextMesh>().text = "G";
            GameObject.Find("Ttile_0_0 (43)").GetComponentInChildren<TextMesh>().text = "E";
            GameObject.Find("Ttile_0_0 (51)").GetComponentInChildren<TextMesh>().text = "M";
            GameObject.Find("Ttile_0_0 (59)").GetComponentInChildren<TextMesh>().text = "S";

            GameObject.Find("Ttile_0_0 (57)").GetComponentInChildren<TextMesh>().text = "E";
            GameObject.Find("Ttile_0_0 (58)").GetComponentInChildren<TextMesh>().text = "A";
            GameObject.Find("Ttile_0_0 (59)").GetComponentInChildren<TextMesh>().text = "S";
            GameObject.Find("Ttile_0_0 (60)").GetComponentInChildren<TextMesh>().text = "Y";
        }

        // Punch of 0.45 on x and y and none on z, lasting one second.
        hashBoing.Add("amount", new Vector3(0.45f, 0.45f, 0f));
        hashBoing.Add("time", 1f);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// BoingLetra1–4 fix the word number so a caller only supplies the comma-separated tile list.
    /// </summary>
    public void BoingLetra1(string nums)
    {
        BoingLetra(nums, 1);
    }

    public void BoingLetra2(string nums)
    {
        BoingLetra(nums, 2);
    }

    public void BoingLetra3(string nums)
    {
        BoingLetra(nums, 3);
    }

    public void BoingLetra4(string nums)
    {
        BoingLetra(nums, 4);
    }

    public void BoingLetra(string nums, int npalabra)
    {
        // Each entry is inserted verbatim into "Ttile_0_0 (n)", so "8,9,10,11,12" bounces five
        // tiles; entries are not trimmed, and " 9" would look up "Ttile_0_0 ( 9)".
        string[] indices = nums.Split(',');
        for (int i = 0; i < indices.Length; i++)
        {
            iTween.PunchScale(GameObject.Find("Ttile_0_0 (" + indices[i] + ")"), hashBoing);
        }

        // Words 1–3 score for marcador1, any higher number for marcador2. For example, word 1 with
        // "8,9,10,11,12" adds 5, turns Tpalabra3 green and fires effects on tile 12.
        if (npalabra < 4)
        {
            string etiqueta = "";
            marcador1 += indices.Length;
            // Mapping: word 1 → Tpalabra3 and tile 12, word 2 → Tpalabra6 and tile 12, word 3 →
            // Tpalabra4 and tile 59. The length passed to EfectoAcertar is fixed per word and does
            // not come from indices.Length.
            if (npalabra == 1)
            {
                etiqueta = "3";
                EfectoAcertar(GameObject.Find("Ttile_0_0 (12)"), 5);       
            }
            if (npalabra == 2)
            {
                etiqueta = "6";
                EfectoAcertar(GameObject.Find("Ttile_0_0 (12)"), 5);
            }
            if (npalabra == 3)
            {
                etiqueta = "4";
                EfectoAcertar(GameObject.Find("Ttile_0_0 (59)"), 4);
            }

            // etiqueta stays "" for npalabra values below 1, so this looks up "Tpalabra", not a
            // word label.
            GameObject.Find("Tpalabra" + etiqueta).GetComponent<EasyFontTextMesh>().FontColorTop = Color.green;
            GameObject.Find("Tpalabra" + etiqueta).GetComponent<EasyFontTextMesh>().FontColorBottom = Color.green;
        }
        else
        {
            marcador2 += indices.Length;
            // Word 4 and above always tint Tpalabra5, using the colour from the Crossword
            // component on CrosswordScript.
            GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().FontColorTop = GameObject.Find("CrosswordScript").GetComponent<Crossword>().correctColorRemoteWord;
            GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().FontColorBottom = GameObject.Find("CrosswordScript").GetComponent<Crossword>().correctColorRemoteWord;
        }

        // Both displays are refreshed on every call, whichever counter changed.
        GameObject.Find("TDisplay1").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador1;
        GameObject.Find("TDisplay2").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador2;
    }

    /// <summary>
    /// Resets marcador1 and returns the three labels that words 1–3 tint to white; marcador2 and
    /// Tpalabra5 are left alone.
    /// </summary>
    public void ReiniciarMarcador1()
    {
        marcador1 = 0;
        GameObject.Find("TDisplay1").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador1;
        GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().FontColorTop = Color.white;
        GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.white;
        GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().FontColorTop = Color.white;
        GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.white;
        GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().FontColorTop = Color.white;
        GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.white;
    }

    /// <summary>
    /// Counterpart for marcador2, clearing only Tpalabra5.
    /// </summary>
    public void ReiniciarMarcador2()
    {
        marcador2 = 0;
        GameObject.Find("TDisplay2").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador2;
        GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().FontColorTop = Color.white;
        GameObject.Find("Tpalabra5").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.white;
    }

    public void BtnSiguienteTuto()
    {
        // int.Parse throws if Aux1 is not an integer. With Aux1 "0" the first press gives step 1;
        // with a saved "6" it gives 7, which matches no branch, so the press does nothing.
        if (estadoTuto == -1)
        {
            estadoTuto = int.Parse(ConfigManager.CargarConfig().Aux1);
        }

        estadoTuto++;
        // Steps 1, 3, 4 and 6 play the Animator state "tutorial_juego_" plus the step number;
        // steps 2 and 5 play none.
        if (estadoTuto == 1)
        {
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Desliza el dedo para marcar las palabras que muestra la máquina") + ".", CARACTERES_POR_LINEA);
            gameObject.GetComponent<Animator>().Play("tutorial_juego_" + estadoTuto);
        }
        // Step 2 only swaps the text.
        if (estadoTuto == 2) GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Cuanto más larga sea la palabra más puntuará") + ".", CARACTERES_POR_LINEA);
        if (estadoTuto == 3)
        {
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Cuando tu rival acierte una palabra se marcará en rojo") + ".", CARACTERES_POR_LINEA);
            GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().FontColorTop = Color.green;
            GameObject.Find("Tpalabra3").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.green;
            GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().FontColorTop = Color.green;
            GameObject.Find("Tpalabra6").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.green;
            GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().FontColorTop = Color.green;
            GameObject.Find("Tpalabra4").GetComponent<EasyFontTextMesh>().FontColorBottom = Color.green;
            // 14 equals the fixed lengths 5 + 5 + 4 of words 1–3, so the demo score matches the
            // three labels just turned green.
            marcador1 = 14;
            GameObject.Find("TDisplay1").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador1;
            gameObject.GetComponent<Animator>().Play("tutorial_juego_" + estadoTuto);
        }
        if (estadoTuto == 4)
        {
            // 4 matches the four tiles 57–60 of the opponent's word.
            marcador2 = 4;
            GameObject.Find("TDisplay2").GetComponentInChildren<EasyFontTextMesh>().Text = "" + marcador2;
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Ganará la partida quien tenga mayor puntuación") + ".", CARACTERES_POR_LINEA);
            gameObject.GetComponent<Animator>().Play("tutorial_juego_" + estadoTuto);
        }
        if (estadoTuto == 5)
        {
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¿Empezamos?"), CARACTERES_POR_LINEA);
            // GameObject.Find only returns active objects, so once hidden these three cannot be
            // looked up by name again.
            GameObject.Find("cine").SetActive(false);
            GameObject.Find("TPanelTablero").SetActive(false);
            GameObject.Find("Ttablero_oscuro").SetActive(false);
        }
        if (estadoTuto == 6)
        {
            // bocadillo is hidden before the final animation plays.
            GameObject.Find("bocadillo").SetActive(false);
            gameObject.GetComponent<Animator>().Play("tutorial_juego_" + estadoTuto);

            // Saves "6" into Aux1 through juego.config, so a later load seeds estadoTuto at 6 and
            // further presses match no step.
            juego.config.Aux1 = "" + estadoTuto;
            ConfigManager.GuardarConfig(juego.config);
        }
    }

    /// <summary>
    /// Plays star and trail effects on the given tile, then shows longitud as the letter count
    /// there; each call goes through juego.
    /// </summary>
    public void EfectoAcertar(GameObject o, int longitud)
    {
        juego.efectoEstrellas(o);
        juego.efectoEstelas(o, 1, true);
        juego.mostrarNumLetras(longitud, o);
    }

    /// <summary>
    /// Starts the UIManager's initial animation, disables the tutorial camera and enables the game
    /// camera, looking up UIManagerScript once per call.
    /// </summary>
    public void InicioAnimacionPrePartida()
    {
        GameObject.Find("UIManagerScript").GetComponent<UIManager>().inicioAnimacionInicial();
        GameObject.Find("UIManagerScript").GetComponent<UIManager>().camaraTuto.enabled = false;
        GameObject.Find("UIManagerScript").GetComponent<UIManager>().enableCamaraJuego(true);
    }
}
