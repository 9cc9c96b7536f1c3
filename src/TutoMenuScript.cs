/*
 * Runs a step-by-step tutorial over the main menu, advanced one step per call to BtnSiguienteTuto.
 * On the first call it loads the saved step from the config's Aux2 field; each call then
 * increments estadoTuto and sets up that step's text, pointing hand, overlay and button layering.
 * Steps 3, 5 and 7 hide the OK button and bring the play, gift or ranking button above the dark
 * overlay, so the tutorial waits for the player to press that button. Progress is written back to
 * Aux2 at step 3 and at the final step 9. ponerBtnRankingEnTuto and ponerBtnRankingEnMenu move the
 * ranking button between the overlay and its usual place in the menu, and EfectoBoingDedo makes a
 * hand pulse.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutoMenuScript : MonoBehaviour {

    public GameObject inputText;
    public GameObject oscuroTuto;
    public GameObject btnOk;
    public GameObject btnRanking;
    public GameObject btnRankingInd1;
    public GameObject btnRankingInd2;
    public GameObject btnRankingInd3;
    public GameObject mano1;
    public GameObject mano2;
    public GameObject mano3;
    public UIMenuManager uiMenu;
    public MenuPrincipalManager menu;

    /// <summary>
    /// Line width passed to Utils.formatearTexto for every tutorial message.
    /// </summary>
    private int CARACTERES_POR_LINEA = 24;

    // seguimiento de pasos completados para el tuto
    private int estadoTuto = -1; 

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

    public void BtnSiguienteTuto() {
        // Only the first call reads the saved step; int.Parse throws if Aux2 is not numeric. If
        // the save says 3 but Utils.TutoJuegoFinalizado reports the game tutorial unfinished for
        // Aux1, the step is set back to 2, so the increment below lands on 3 again and the
        // play-button step is repeated.
        if (estadoTuto == -1) {
            estadoTuto = int.Parse(ConfigManager.CargarConfig().Aux2);
            if (estadoTuto == 3 && !Utils.TutoJuegoFinalizado(ConfigManager.CargarConfig().Aux1)) {
                estadoTuto = 2; // vuelvo al tuto de NICK::No inicializado del todo y no ha empezado nunca
            }
        } 
        // The step is incremented before the branches run, so each call advances exactly one step.
        // The branches are separate ifs, but only the one equal to the new value runs.
        this.estadoTuto++;
        // Common setup for every step; the branches for steps 3, 5 and 7 then hide btnOk because
        // the tutorial is waiting on another button.
        this.uiMenu.desactivarScrollSelector();
        this.uiMenu.enableCamaraTuto();
        oscuroTuto.SetActive(true);
        btnOk.SetActive(true);
        if (estadoTuto == 1) {
            // tuto del planeta Omah, mensaje de bienvenida de Axel
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¡Hola viajero/a! Llegas a tiempo para ayudarme a encontrar unas palabras escondidas") + ".", CARACTERES_POR_LINEA);
        }
        if (estadoTuto == 2) {
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            // se muestra el input text para introducir el nick
            inputText.SetActive(true);
            // Pre-fills the box with the current nick.
            inputText.GetComponent<TextBox>().setTexto(menu.usr.Nick);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¿Cómo te llamas?") + "\\n\\n", CARACTERES_POR_LINEA); 
        }
        if (estadoTuto == 3) {
            // se muestra el botón Play
            // se guarda el nick que haya puesto y se inicializa el juego

            if (inputText.GetComponent<TextBox>().getTexto() != null && inputText.GetComponent<TextBox>().getTexto().Length > 0) {
                menu.usr.Nick = inputText.GetComponent<TextBox>().getTexto(); 
                menu.GuardarUsuario();
            }
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¡Perfecto [NICK]! Vamos a ver lo que vales. Pulsa el botón JUGAR para empezar").Replace("[NICK]", menu.usr.Nick) + ".", CARACTERES_POR_LINEA);
            //ponemos el botón play por encima del bocaditos porque se va a quedar el tuto a la espera de pulsar JUGAR
            GameObject.Find("btn_play").transform.SetParent(this.transform);
            GameObject.Find("btn_play").GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
            GameObject.Find("btn_play").GetComponent<SpriteRenderer>().sortingOrder = 0;
            foreach (MeshRenderer t in GameObject.Find("btn_play").GetComponentsInChildren<MeshRenderer>()) {
                t.sortingLayerName = "Popup";
                t.sortingOrder = 1;
            }

            mano1.SetActive(true);
            // The hand's position is local to the play button it is now parented to.
            mano1.transform.SetParent(this.menu.UIMenu.btn_play.transform);
            mano1.transform.localPosition = new Vector3(-190f, -290f, 0f);
            EfectoBoingDedo(mano1);

            btnOk.SetActive(false);
            // Saving step 3 lets a later session resume here, subject to the unfinished-game check
            // on the first call.
            menu.config.Aux2 = "" + estadoTuto;
            ConfigManager.GuardarConfig(menu.config);
        }
        if (estadoTuto == 4) {
            // se da el obsequio de gemas y se muestra el regalo
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            // The 1000 gems promised here are only added at step 5.
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("No está mal para ser terrícola. Aquí tienes 1000 gemas como muestra de gratitud") + ".", CARACTERES_POR_LINEA);
            
        }
        if (estadoTuto == 5) {
            mano1.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            // The second argument true is passed through to GemasUpDown; the amount matches the
            // 1000 promised in step 4.
            menu.GemasUpDown(1000, true);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¡Ya tienes suficientes gemas para abrir tu primer regalo!"), CARACTERES_POR_LINEA);
            GameObject.Find("btn_regalo").transform.SetParent(this.transform);
            GameObject.Find("btn_regalo").GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
            GameObject.Find("btn_regalo").GetComponent<SpriteRenderer>().sortingOrder = 0;
            // Only the first MeshRenderer found under btn_regalo is moved to the Popup layer, and
            // its sorting order is not changed.
            GameObject.Find("btn_regalo").GetComponentInChildren<MeshRenderer>().sortingLayerName = "Popup";

            // The hand is parented before it is positioned, so the offset is relative to the gift
            // button.
            mano2.transform.SetParent(GameObject.Find("btn_regalo").transform);
            mano2.SetActive(true);
            mano2.transform.localPosition = new Vector3(140f, 220f, 0f);
            EfectoBoingDedo(mano2);

            btnOk.SetActive(false);
        }
        if (estadoTuto == 6) {
            // seguir abriendo regalos
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¡Bien hecho!, sigue abriendo regalos para obtener nuevos personajes y banderas") + ".", CARACTERES_POR_LINEA);
        }
        if (estadoTuto == 7) {
            // ir al ver la liga
            mano1.SetActive(false);
            mano2.SetActive(false);
            inputText.SetActive(false);
            // The ranking button is activated before being moved onto the overlay, and the hand is
            // then parented to it.
            btnRanking.SetActive(true); 
            ponerBtnRankingEnTuto();
            btnOk.SetActive(false);

            mano3.SetActive(true);
            mano3.transform.SetParent(btnRanking.transform);
            mano3.transform.localPosition = new Vector3(220, -230f, 0f);

            EfectoBoingDedo(mano3);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Pulsa aquí para ver tu posición en la Liga diaria") + ".", CARACTERES_POR_LINEA);
        }
        if (estadoTuto == 8) {
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            // Keeps the tutorial object active for the farewell message, which includes the
            // current nick.
            this.gameObject.SetActive(true);
            GameObject.Find("texto_tuto").GetComponentInChildren<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("¡Suerte") + " " + menu.usr.Nick + "!", CARACTERES_POR_LINEA);
        }
        if (estadoTuto == 9) {
            mano1.SetActive(false);
            mano2.SetActive(false);
            mano3.SetActive(false);
            inputText.SetActive(false);
            // Final step: restores the menu camera and the scroll selector, saves step 9 and hides
            // the tutorial.
            this.uiMenu.enableCamaraMenu();
            this.uiMenu.activarScrollSelector(true);
            menu.config.Aux2 = "" + estadoTuto;
            ConfigManager.GuardarConfig(menu.config);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the ranking button on the Popup layer with stacked orders: button sprite 0, the three
    /// indicators 1, texts 2. Text is drawn over the indicators, and the indicators over the
    /// button.
    /// </summary>
    public void ponerBtnRankingEnTuto() {
        this.btnRanking.transform.SetParent(this.transform);
        btnRanking.GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
        btnRanking.GetComponent<SpriteRenderer>().sortingOrder = 0;

        btnRankingInd1.GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
        btnRankingInd1.GetComponent<SpriteRenderer>().sortingOrder = 1;
        btnRankingInd2.GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
        btnRankingInd2.GetComponent<SpriteRenderer>().sortingOrder = 1;
        btnRankingInd3.GetComponent<SpriteRenderer>().sortingLayerName = "Popup";
        btnRankingInd3.GetComponent<SpriteRenderer>().sortingOrder = 1;

        MeshRenderer[] textos = this.btnRanking.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer t in textos) {
            t.sortingLayerName = "Popup";
            t.sortingOrder = 2;
        }
    }

    /// <summary>
    /// Undoes ponerBtnRankingEnTuto by moving the button under the object named "Nick" and
    /// restoring its layers: the sprite to Objetos order 0, the indicators to Texto order 0 and the
    /// texts to Texto order 5. GameObject.Find returns null if no object has that name, and the
    /// SetParent call then throws.
    /// </summary>
    public void ponerBtnRankingEnMenu() {
        this.btnRanking.transform.SetParent(GameObject.Find("Nick").transform);
        btnRanking.GetComponent<SpriteRenderer>().sortingLayerName = "Objetos";
        btnRanking.GetComponent<SpriteRenderer>().sortingOrder = 0;

        btnRankingInd1.GetComponent<SpriteRenderer>().sortingLayerName = "Texto";
        btnRankingInd1.GetComponent<SpriteRenderer>().sortingOrder = 0;
        btnRankingInd2.GetComponent<SpriteRenderer>().sortingLayerName = "Texto";
        btnRankingInd2.GetComponent<SpriteRenderer>().sortingOrder = 0;
        btnRankingInd3.GetComponent<SpriteRenderer>().sortingLayerName = "Texto";
        btnRankingInd3.GetComponent<SpriteRenderer>().sortingOrder = 0;

        MeshRenderer[] textos = this.btnRanking.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer t in textos) {
            t.sortingLayerName = "Texto";
            t.sortingOrder = 5;
        }
    }

    /// <summary>
    /// Scales x and y to 1.2 while keeping z, taking 0.5 s per leg, with a pingPong loop so the
    /// hand keeps pulsing until its tween is stopped.
    /// </summary>
    public void EfectoBoingDedo(GameObject go) {
        Hashtable ht = new Hashtable();
        ht.Add("scale", new Vector3(1.2f, 1.2f, go.transform.localScale.z));
        ht.Add("time", .5);
        ht.Add("LoopType", "pingPong");
        ht.Add("EaseType", "easeOutCubic");
        iTween.ScaleTo(go, ht);
    }
}
