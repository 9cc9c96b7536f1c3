/*
 * Shows one of three tooltip panels (level, energy, gems) at a time, each with a localized title
 * and a wrapped body, pops it in with an iTween scale effect, then fades it out and deactivates it
 * on a timer. Each show call first closes every tooltip and cancels all pending timed closes. It
 * then schedules a slow close after 2 seconds through Invoke. The slow close fades the panel over
 * 1.5 seconds and deactivates it when that fade ends. The timed steps are referenced by
 * method-name strings, so renaming any Lento or do method silently breaks its Invoke or
 * CancelInvoke.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Tooltips : MonoBehaviour {

    public GameObject tooltipNivel;
    public GameObject tooltipEnergia;
    public GameObject tooltipGemas;
    /// <summary>
    /// Line width passed to Utils.formatearTexto for every tooltip body.
    /// </summary>
    private int caracteresxlinea = 19;

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {

	}

    public void MostrartooltipNivel() {
        CerrarTooltips();
        this.tooltipNivel.SetActive(true);
        // Child 0 of each panel holds the title and child 1 the body; both need an
        // EasyFontTextMesh component or this line throws.
        this.tooltipNivel.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LM.Text("NIVEL"); 
        this.tooltipNivel.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Tu nivel varía según tus victorias y derrotas."), caracteresxlinea);
        EfectoAparecer(this.tooltipNivel, 1.5f);
        // Timeline: the panel stays visible about 2 s, fades for 1.5 s and is deactivated at about
        // 3.5 s, unless another show call cancels these steps first.
        Invoke("CerrarTooltipNivelLento",2f);
    }

    public void MostrartooltipGemas() {
        CerrarTooltips();
        this.tooltipGemas.SetActive(true);
        this.tooltipGemas.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LM.Text("GEMAS"); 
        this.tooltipGemas.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Sirven para abrir regalos y conseguir nuevas banderas y personajes."), caracteresxlinea);
        EfectoAparecer(this.tooltipGemas, 1.5f);
        Invoke("CerrarTooltipGemasLento",2f);
    }

    public void MostrartooltipEnergia() {
        CerrarTooltips();
        this.tooltipEnergia.SetActive(true);
        this.tooltipEnergia.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LM.Text("ENERGÍA"); 
        this.tooltipEnergia.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = Utils.formatearTexto(LM.Text("Necesitas energía para jugar partidas. Esta se recarga a medida que pasa el tiempo."), caracteresxlinea);
        EfectoAparecer(this.tooltipEnergia, 1.5f);
        Invoke("CerrarTooltipEnergiaLento", 2f);
    }
    private void CerrarTooltips() {
        CerrarTooltipNivel(0);
        CerrarTooltipEnergia(0);
        CerrarTooltipGemas(0);
        CancelInvoke("CerrarTooltipNivelLento");
        CancelInvoke("CerrarTooltipGemasLento");
        CancelInvoke("CerrarTooltipEnergiaLento");
        // These also cancel the zero-delay deactivations just scheduled by the three close calls
        // above, so at this point the other panels are only faded to alpha 0 and stay active.
        CancelInvoke("doCerrarTooltipNivel");
        CancelInvoke("doCerrarTooltipGemas");
        CancelInvoke("doCerrarTooltipEnergia");
    }
    private void CerrarTooltipEnergiaLento() {
        CerrarTooltipEnergia(1.5f);
    }
    /// <summary>
    /// Cancelling first leaves a single pending deactivation, so a repeated close never hides the
    /// panel before the latest fade has finished.
    /// </summary>
    private void CerrarTooltipEnergia(float tiempo) {
        CancelInvoke("doCerrarTooltipEnergia");
        EfectoDesaparecer(this.tooltipEnergia, tiempo);
        Invoke("doCerrarTooltipEnergia", tiempo);
    }
    private void doCerrarTooltipEnergia() {
        this.tooltipEnergia.SetActive(false);
    }
    private void CerrarTooltipGemasLento() {
        CerrarTooltipGemas(1.5f);
    }
    private void CerrarTooltipGemas(float tiempo) {
        CancelInvoke("doCerrarTooltipGemas");
        EfectoDesaparecer(this.tooltipGemas, tiempo);
        Invoke("doCerrarTooltipGemas", tiempo);
    }
    private void doCerrarTooltipGemas() {
        this.tooltipGemas.SetActive(false);
    }
    private void CerrarTooltipNivelLento() {
        CerrarTooltipNivel(1.5f);
    }
    private void CerrarTooltipNivel(float tiempo) {
        CancelInvoke("doCerrarTooltipNivel");
        EfectoDesaparecer(this.tooltipNivel, tiempo);
        Invoke("doCerrarTooltipNivel", tiempo);
    }
    private void doCerrarTooltipNivel() {
        this.tooltipNivel.SetActive(false);
    }

    private void EfectoAparecer(GameObject o, float tiempo) {
        Hashtable ht = new Hashtable();
        ht.Add("alpha", 1);
        ht.Add("time", 0);
        ht.Add("EaseType", "easeInExpo");

        // Keeps the current z scale and snaps x and y to 0, then ScaleTo grows them to 1 over 0.4
        // s with a spring ease; the fade uses time 0, so alpha returns to 1 at once.
        Vector3 final = new Vector3(1, 1, o.transform.localScale.z);
        Vector3 inicial = new Vector3(0, 0, o.transform.localScale.z);

        Hashtable ht1 = iTween.Hash("scale", final, "time", 0.4f, "easeType", "spring");
        iTween.FadeTo(o, ht);
        o.transform.localScale = inicial;
        iTween.ScaleTo(o, ht1);
    }

    /// <summary>
    /// Fades alpha to 0 over tiempo seconds, or at once when it is 0. Deactivation is not done
    /// here; each caller schedules it separately with the same delay.
    /// </summary>
    private void EfectoDesaparecer(GameObject o, float tiempo) {
        Hashtable ht = new Hashtable();
        ht.Add("alpha", 0);
        ht.Add("time", tiempo);
        ht.Add("EaseType", "easeInExpo");
        iTween.FadeTo(o, ht);
    }
}
