/*
 * Fills a row of character buttons, putting a character prefab and a copy of the scene's "powerup"
 * object under each, and tints the characters the saved user does not own. The owned state comes
 * from the Usuario JSON in PlayerPrefs, where Personajes followed by Legendarios is read as one
 * '0'/'1' flag per character index. seleccionado reacts to the button being selected, swapping the
 * play and obtain buttons and the animation. Selections are only saved to the menu config, as an x
 * position, after seleccionarPersonajeGuardadoEnConfig has restored the saved one and set
 * inicializado.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SelectorPersonaje : MonoBehaviour
{

    public string selec;
    public Vector3 posSelec;
    public MenuPrincipalManager menu;
    public float SEPARACION = 120f;
    Button btnPlay;
    Button btnObtener;
    public bool inicializado;
    Transform transformSelec;

    void Start()
    {
        btnPlay = GameObject.Find("btn_play").GetComponent<Button>();
        btnObtener = GameObject.Find("btn_obtener").GetComponent<Button>();
        // Waits half a second before building the characters.
        Invoke("SetTintados", 0.5f);
    }

    public void SetTintados()
    {
        ActualizarPersonajes();
    }


    public int getPosicionNum(float x)
    {
        // Index i matches x = first position − i·SEPARACION. The values are compared as strings,
        // so only an exact match counts, and 0 is returned when none does.
        var posicion = float.Parse(Utils.POS_PRIMER_PERSONAJE);
        for (var i = 0; i < Utils.TOTAL_PERSONAJES; i++)
        {
            if (x.ToString().Equals( posicion.ToString()))
            {
                return i;
            }
            posicion -= SEPARACION;
        }
        return 0;
    }

    public float getPosicionX(int pos)
    {
        // Example: 20 Buttons gives medio = 5, so pos 3 returns 240 and pos 7 returns -240.
        var medio = this.transform.GetComponentsInChildren<Button>().Length / 2 / 2;
        // The branches work out to (medio − pos)·SEPARACION, which is positive left of the middle
        // and negative right of it.
        var desplazamiento = 0f;
        if (pos < medio)
        {
            for (var i = medio; i > pos; i--)
            {
                desplazamiento += SEPARACION;
            }
        }
        if (pos > medio)
        {
            for (var i = medio; i < pos; i++)
            {
                desplazamiento -= SEPARACION;
            }
        }
        if (pos == medio)
        {
            desplazamiento = 0;
        }
        return desplazamiento;
    }

    /// <summary>
    /// Replaces characters that are shown as locked (ClaveUnica "0") but are now owned by the saved
    /// user, so a newly obtained character turns untinted without a full rebuild.
    /// </summary>
    public void PersonajeObtenido()
    {
        var us = PlayerPrefs.GetString("Usuario", "");
        Usuario usr = null;
        if (us.Length > 0)
        {
            usr = JsonMapper.ToObject<Usuario>(us);
        }
        // Each character number is used as an index into this combined flag string.
        var array = (usr.Personajes + usr.Legendarios).ToCharArray();
        foreach (Button btn in this.transform.GetComponentsInChildren<Button>())
        {
            // Objects named imgPowerup are also Buttons under this transform and are not character
            // slots.
            if (!btn.gameObject.name.Equals("imgPowerup"))
            {
                for (int i = 0; i < Utils.TOTAL_PERSONAJES; i++)
                {
                    if (btn.gameObject.GetComponentInChildren<Jugador>().usuario.Personaje.Equals(i.ToString()) &&
                        array[i] == '1' &&
                        btn.gameObject.GetComponentInChildren<Jugador>().usuario.ClaveUnica == "0")
                    {
                        foreach (Transform t in btn.transform)
                        {
                            // Destroy is deferred to the end of the frame, so this removes the old
                            // character and its powerup copy without breaking the loop over the
                            // children.
                            Destroy(t.gameObject);
                        }
                        GameObject personaje = instanciarPersonaje(btn.gameObject, i);
                        personaje.GetComponent<Jugador>().usuario.ClaveUnica = "1";
                        personaje.GetComponent<Jugador>().usuario.Personaje = i.ToString();
                        // Rebind resets the new Animator before it is told to play "normal".
                        personaje.GetComponent<Animator>().Rebind();
                        personaje.GetComponent<Animator>().Play("normal");
                    }
                }

            }
        }
    }

    /// <summary>
    /// Builds every character slot again from the saved user. The character number is the count of
    /// slot buttons seen so far, so the order of the buttons in the hierarchy decides which
    /// character each slot shows.
    /// </summary>
    public void ActualizarPersonajes()
    {
        var us = PlayerPrefs.GetString("Usuario", "");
        Usuario usr = null;
        if (us.Length > 0)
        {
            usr = JsonMapper.ToObject<Usuario>(us);
        }
        var array = (usr.Personajes + usr.Legendarios).ToCharArray();
        var i = 0;
        // Clearing selec makes the next seleccionado call count as a change for any character.
        selec = "";
        foreach (Button btn in this.transform.GetComponentsInChildren<Button>())
        {
            if (!btn.gameObject.name.Equals("imgPowerup"))
            {
                GameObject personaje = instanciarPersonaje(btn.gameObject, i);
                if (array[i] == '0')
                {
                    personaje.GetComponent<Jugador>().usuario.ClaveUnica = "0";
                    personaje.GetComponent<Jugador>().usuario.Personaje = i.ToString();
                    personaje.GetComponent<Animator>().Play("normal_tint");
                }
                else
                {
                    personaje.GetComponent<Jugador>().usuario.ClaveUnica = "1";
                    personaje.GetComponent<Jugador>().usuario.Personaje = i.ToString();
                    personaje.GetComponent<Animator>().Play("normal");
                }
                i++;
            }
        }

        if (!menu.UIMenu.canvasMenu.enabled)
        {
            Ocultar();
        }


    }


    public void guardarPosSeleccionadoEnConfig()
    {
        if (inicializado)
        {
            // The config stores the x position derived from the selected index, not the index
            // itself.
            menu.config.selectorPosition = getPosicionX(int.Parse(selec)).ToString();
            menu.GuardarConfig();
        }

    }


    /// <summary>
    /// Retries every 0.5 s until menu.config exists. It then moves the grid to the saved position
    /// if the user owns the character found there, or to the first character if not. The play
    /// button state follows whether the user owns menu.usr.Personaje.
    /// </summary>
    public void seleccionarPersonajeGuardadoEnConfig()
    {
        if (menu.config == null)
        {
            Invoke("seleccionarPersonajeGuardadoEnConfig", 0.5f);
        }
        else
        {
            selec = menu.usr.Personaje;

            Debug.Log("SELEC1: " + selec);

            menu.UIMenu.OcultarFlechasSelector();
            menu.UIMenu.MostrarFlechasSelector();
            
            if (Utils.tienePersonaje(menu.usr, getPosicionNum(float.Parse(menu.config.selectorPosition))))
            {
                GetComponent<gridsnap>().setPosicion(new Vector3(float.Parse(menu.config.selectorPosition), 0));
            }
            else
            {
                GetComponent<gridsnap>().setPosicion(new Vector3(float.Parse(Utils.POS_PRIMER_PERSONAJE), 0));
            }
            GetComponent<gridsnap>().Mostrar();
            if (Utils.tienePersonaje(menu.usr, int.Parse(selec)))
            {
                menu.MostrarPersonajeDisponible("");
                menu.UIMenu.ActivarBtnPlay();

            }
            else
            {
                menu.MostrarPersonajeDisponible(LM.Text("Personaje bloqueado"));
                menu.UIMenu.DesactivarBtnPlay();

            }
            // Set last, so seleccionado calls before this point neither call SetearPersonaje nor
            // save the config.
            inicializado = true;
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Loads the prefab "Prefabs/Personajes/personaje" plus the index, scales it to 0.2 under the
    /// button and moves it down for characters 11 and 14. It also clones the scene's "powerup"
    /// object into the same button and gives it the menu and the character id.
    /// </summary>
    public GameObject instanciarPersonaje(GameObject p, int numAvatar)
    {
        GameObject c = Instantiate(Resources.Load("Prefabs/Personajes/personaje" + numAvatar) as GameObject);
        c.transform.SetParent(p.transform);
        c.transform.localScale = new Vector3(0.2f, 0.2f, c.transform.localScale.z);
        if (numAvatar == 11)
        {
            c.transform.localPosition = new Vector3(0, -12, c.transform.localPosition.z);
        }
        else if (numAvatar == 14)
        {
            c.transform.localPosition = new Vector3(0, -33, c.transform.localPosition.z);
        }
        else
        {
            c.transform.localPosition = new Vector3(0, 0, c.transform.localPosition.z);
        }
        c.SetActive(true);
        // A new Usuario leaves ClaveUnica null, so callers set it straight after this call.
        c.GetComponent<Jugador>().usuario = new Usuario();
        c.GetComponent<Jugador>().usuario.Personaje = numAvatar.ToString();
        // seleccionado finds the character through this name.
        c.name = "personaje";
       
        GameObject powerup = Instantiate(GameObject.Find("powerup"));
        powerup.transform.SetParent(p.transform);
        powerup.transform.localPosition = new Vector3(0f, 0, c.transform.localPosition.z);
        powerup.SetActive(true);
        powerup.GetComponent<PowerUp>().menu = menu;
        powerup.GetComponent<PowerUp>().objetoPowerup = powerup;
        powerup.GetComponent<PowerUp>().setIdPersonaje(numAvatar);
        return c;
    }

    public void PlayFelizSeleccionado()
    {
        if (transformSelec != null)
        {
            transformSelec.GetComponentInChildren<Animator>().Play("feliz");
        }
    }




    /// <summary>
    /// Only acts when the selected character differs from selec. For a locked character it does not
    /// update transformSelec or posSelec, so PlayFelizSeleccionado still animates the last owned
    /// character that was selected.
    /// </summary>
    public void seleccionado(Transform t, Vector3 pos)
    {
        if (!selec.Equals(t.Find("personaje").GetComponent<Jugador>().usuario.Personaje))
        {
            selec = t.Find("personaje").GetComponent<Jugador>().usuario.Personaje;
            if (t.Find("personaje").GetComponent<Jugador>().usuario.ClaveUnica.Equals("1"))
            {
                // The play and obtain buttons are swapped only when their state is wrong, so
                // repeated owned picks leave them alone.
                if (!btnPlay.isActiveAndEnabled)
                {
                    btnPlay.gameObject.SetActive(true);
                    btnObtener.gameObject.SetActive(false);
                }
                menu.MostrarPersonajeDisponible("");
                t.GetComponentInChildren<Animator>().Play("feliz");
                transformSelec = t;
                posSelec = pos;
                if (inicializado)
                {
                    menu.SetearPersonaje();
                    guardarPosSeleccionadoEnConfig();
                }
            }
            else
            {
                menu.MostrarPersonajeDisponible(LM.Text("Personaje bloqueado"));
                if (btnPlay.isActiveAndEnabled)
                {
                    btnPlay.gameObject.SetActive(false);
                    btnObtener.gameObject.SetActive(true);
                }

                t.GetComponentInChildren<Animator>().Play("feliz_tint");
                
            }
        }
    }

    public void Mostrar()
    {

    }

    public void Ocultar()
    {

    }

    public bool Visible()
    {
        return this.GetComponent<gridsnap>().Visible();
    }

}
