/*
 * Drives one tile of a word-search grid, sharing selection state through the Crossword singleton.
 * Each frame the tile under the pointer either starts a selection or rebuilds it as a straight
 * line from the first selected tile to itself. A solved tile is painted in the local or remote
 * palette, with a one-time bounce. On mouse release the collected word, read forwards or reversed,
 * is checked against placedWords to mark the selected tiles. Colour comparisons against the
 * Crossword palette act as the tile's visual state, and FadeIn and FadeOut tween the alpha of
 * every child material through setAlpha.
 */
using UnityEngine;
using System.Collections;

public class Letter : MonoBehaviour {

    /// <summary>
    /// Its text is what this tile appends to Crossword.selectedWord when selected.
    /// </summary>
    public TextMesh letter;
    /// <summary>
    /// While true, Update repaints the tile as solved; solvedRemote switches it to the remote
    /// palette instead of the local one.
    /// </summary>
    public bool solved;
    public bool solvedRemote;
    /// <summary>
    /// Set by PonerMarcadoSeleccionada when a selection spells a placed word; marked tiles keep
    /// their sprite colour when selections are cleared.
    /// </summary>
    public bool marcada;

    /// <summary>
    /// Grid coordinates, matching the "tile_h_v" object names that SeleccionarLineaRecta looks up
    /// with GameObject.Find.
    /// </summary>
    [HideInInspector]
    public int horizontal;
    [HideInInspector]
    public int vertical;

    /// <summary>
    /// Options for iTween.PunchScale, filled once in Start with amount (0.45, 0.45, 0) and time 1.
    /// </summary>
    private Hashtable hashBoing = new Hashtable();

    // Use this for initialization
    void Start () {

        hashBoing.Add("amount", new Vector3(0.45f, 0.45f, 0f));
        hashBoing.Add("time", 1f);

        // Resets both the first material colour and the sprite colour; Update later reads both as
        // separate state.
        pintarDefecto(this.GetComponent<Renderer>().materials[0]);
        pintarDefecto(this.GetComponent<SpriteRenderer>());
    }

    /// <summary>
    /// Clears the three flags and repaints to default so the tile can be reused; the shared
    /// selection lists in Crossword are left alone.
    /// </summary>
    public void Reiniciar()
    {
        solved = false;
        solvedRemote = false;
        marcada = false;

        pintarDefecto(this.GetComponent<Renderer>().materials[0]);
        pintarDefecto(this.GetComponent<SpriteRenderer>());
    }
	
	// Update is called once per frame
	void Update () {

        // Only the tile currently under the pointer acts. With no tile selected it adds itself as
        // the first letter; otherwise the line runs from the first selected tile to this one.
        if (Crossword.Instance.ready && Crossword.Instance.current == this.gameObject)
        {
            // While the pointer stays on this tile the line is rebuilt from selected[0] every
            // frame; if no direction matches, such as from (0,0) to (2,1), the previous selection
            // is kept.
            if (Crossword.Instance.selected.Count > 0)
                SeleccionarLineaRecta(Crossword.Instance.selected[0].GetComponent<Letter>().horizontal, Crossword.Instance.selected[0].GetComponent<Letter>().vertical, horizontal, vertical);
            else
            {
                Crossword.Instance.selected.Add(this.gameObject);
                Crossword.Instance.strSelected.Add(this.name);
                pintarSeleccionado(this.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += letter.text;
            }
        }

        if (solved)
        {
            if (!solvedRemote)
            {
                // A sprite already showing the remote intersection colour is left alone; otherwise
                // pintarCorrecto blends with the remote colour if present.
                if (this.GetComponent<SpriteRenderer>().color != Crossword.Instance.correctColor && this.GetComponent<SpriteRenderer>().color != Crossword.Instance.correctIntersectionRojo)
                    pintarCorrecto(this.GetComponent<SpriteRenderer>());

                // The material colour check doubles as a "not yet animated" flag, so the bounce
                // plays once when the tile first turns solved, not every frame. The intersection
                // colour counts as painted, so it is kept.
                if (this.GetComponent<Renderer>().materials[0].color != Crossword.Instance.correctColor && this.GetComponent<Renderer>().materials[0].color != Crossword.Instance.correctIntersectionRojo)
                {
                    EfectoBoing();
                    pintarCorrecto(this.GetComponent<Renderer>().materials[0]);
                }
            }
            else
            {
                // Mirror of the local branch, using the remote colour and the green intersection
                // colour.
                if (this.GetComponent<SpriteRenderer>().color != Crossword.Instance.correctColorRemote && this.GetComponent<SpriteRenderer>().color != Crossword.Instance.correctIntersectionVerde)
                    pintarRemoto(this.GetComponent<SpriteRenderer>());

                if (this.GetComponent<Renderer>().materials[0].color != Crossword.Instance.correctColorRemote && this.GetComponent<Renderer>().materials[0].color != Crossword.Instance.correctIntersectionVerde)
                {
                    EfectoBoing();
                    pintarRemoto(this.GetComponent<Renderer>().materials[0]);
                }
            }
        }

        // Every Letter instance runs this block on the same release frame; marking sets the same
        // flag repeatedly, and the shared selection lists are not cleared here.
        if (Input.GetMouseButtonUp(0))
        {

            // The word matches if placedWords holds it either way round, so dragging from the last
            // letter of a placed word to its first still marks it.
            if (Crossword.Instance.placedWords.ContainsKey(Crossword.Instance.selectedWord) || Crossword.Instance.placedWords.ContainsKey(Crossword.Instance.Inverse(Crossword.Instance.selectedWord)))
                PonerMarcadoSeleccionada();

            DesmarcarSeleccionadasMouseUp();

            // A locally solved, unmarked tile reset here gets its sprite repainted by the solved
            // block on the next frame, while its material colour stays, so no second bounce plays.
            if( !marcada && !solvedRemote && this.GetComponent<SpriteRenderer>().color != Crossword.Instance.defaultColor)
                pintarDefecto(this.GetComponent<SpriteRenderer>());
        }
    }

    /// <summary>
    /// Punches only from the resting scale (1,1), so a tile already mid-bounce is not punched
    /// again.
    /// </summary>
    private void EfectoBoing()
    {
        if (transform.localScale.x == 1f && transform.localScale.y == 1f)
        {
            iTween.PunchScale(gameObject, hashBoing);
        }
    }

    /// <summary>
    /// Each paint helper returns early when the colour already matches, so the repeated per-frame
    /// calls write nothing.
    /// </summary>
    private void pintarDefecto(Material s)
    {
        if (s.color == Crossword.Instance.defaultColor)
            return;

        s.color = Crossword.Instance.defaultColor;
    }

    private void pintarDefecto(SpriteRenderer s)
    {
        if (s.color == Crossword.Instance.defaultColor)
            return;

        s.color = Crossword.Instance.defaultColor;
    }

    private void pintarSeleccionado(Material s)
    {
        if (s.color == Crossword.Instance.selectedColor)
            return;

        s.color = Crossword.Instance.selectedColor;
    }

    private void pintarSeleccionado(SpriteRenderer s)
    {
        if (s.color == Crossword.Instance.selectedColor)
            return;

        s.color = Crossword.Instance.selectedColor;
    }

    /// <summary>
    /// A tile already showing the remote colour turns to correctIntersectionRojo, marking a tile
    /// solved both remotely and locally; any other colour becomes correctColor.
    /// </summary>
    private void pintarCorrecto(Material s)
    {
        if (s.color == Crossword.Instance.correctColor)
            return;

        if (s.color == Crossword.Instance.correctColorRemote)
            s.color = Crossword.Instance.correctIntersectionRojo;
        else
            s.color = Crossword.Instance.correctColor;

        
    }

    private void pintarCorrecto(SpriteRenderer s)
    {
        if (s.color == Crossword.Instance.correctColor)
            return;

        if (s.color == Crossword.Instance.correctColorRemote)
            s.color = Crossword.Instance.correctIntersectionRojo;
        else
            s.color = Crossword.Instance.correctColor;
    }


    /// <summary>
    /// Mirror of pintarCorrecto: a tile showing the local colour becomes correctIntersectionVerde,
    /// any other becomes correctColorRemote.
    /// </summary>
    private void pintarRemoto(Material s)
    {
        if (s.color == Crossword.Instance.correctColorRemote)
            return;

        if (s.color == Crossword.Instance.correctColor)
            s.color = Crossword.Instance.correctIntersectionVerde;
        else
            s.color = Crossword.Instance.correctColorRemote;
    }

    private void pintarRemoto(SpriteRenderer s)
    {
        if (s.color == Crossword.Instance.correctColorRemote)
            return;

        if (s.color == Crossword.Instance.correctColor)
            s.color = Crossword.Instance.correctIntersectionVerde;
        else
            s.color = Crossword.Instance.correctColorRemote;
    }

    /// <summary>
    /// The eight direction tests are mutually exclusive, so at most one branch clears and rebuilds
    /// the selection, adding tiles in drag order so selectedWord reads from the start tile.
    /// </summary>
    private void SeleccionarLineaRecta(int h1, int v1, int h2, int v2)
    {
        if (selecIzq(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            // Example: start (2,5), pointer (4,5) adds tile_2_5, tile_3_5, tile_4_5 in that order.
            for (int i = h1; i < h2+1; i++ )
            {
                GameObject g = GameObject.Find("tile_" + i + "_" + v1);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        if (selecDer(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = h1; i > h2-1; i--)
            {
                GameObject g = GameObject.Find("tile_" + i + "_" + v1);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        if (selecArr(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i < v2+1; i++)
            {
                GameObject g = GameObject.Find("tile_" + h1 + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        if (selecAba(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i > v2-1; i--)
            {
                GameObject g = GameObject.Find("tile_" + h1 + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        // h falls with v: start (5,5), pointer (3,3) visits (5,5), (4,4), (3,3).
        if (selecAbaDer(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i > v2-1; i--)
            {
                GameObject g = GameObject.Find("tile_" + (h1-(v1-i)) + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        // h rises while v falls: start (1,5), pointer (3,3) visits (1,5), (2,4), (3,3).
        if (selecAbaIzq(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i > v2-1; i--)
            {
                GameObject g = GameObject.Find("tile_" + (h1 + (v1 - i)) + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        // h falls while v rises: start (5,1), pointer (3,3) visits (5,1), (4,2), (3,3).
        if (selecArrDer(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i < v2+1; i++)
            {
                GameObject g = GameObject.Find("tile_" + (h1-(i-v1)) + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }

        // Both rise together: start (1,1), pointer (3,3) visits (1,1), (2,2), (3,3).
        if (selecArrIzq(h1, v1, h2, v2))
        {
            DesmarcarSeleccionadas();

            for (int i = v1; i < v2+1; i++)
            {
                GameObject g = GameObject.Find("tile_" + (h1 + (i - v1)) + "_" + i);

                Crossword.Instance.selected.Add(g);
                Crossword.Instance.strSelected.Add(g.name);
                pintarSeleccionado(g.GetComponent<SpriteRenderer>());

                Crossword.Instance.selectedWord += g.GetComponent<Letter>().letter.text;
            }
        }
    }

    

    /// <summary>
    /// Unlike DesmarcarSeleccionadas, this also spares solved tiles and leaves selected,
    /// strSelected and selectedWord untouched.
    /// </summary>
    public void DesmarcarSeleccionadasMouseUp()
    {
        foreach (GameObject g in Crossword.Instance.selected)
        {
            if (!g.GetComponent<Letter>().marcada && !g.GetComponent<Letter>().solved)
                pintarDefecto(g.GetComponent<SpriteRenderer>());
        }
    }

    /// <summary>
    /// Resets unmarked tiles and empties all three shared selection fields; calling it before each
    /// rebuild keeps the old line from lingering.
    /// </summary>
    public void DesmarcarSeleccionadas()
    {
        foreach (GameObject g in Crossword.Instance.selected)
            if( !g.GetComponent<Letter>().marcada )
                pintarDefecto(g.GetComponent<SpriteRenderer>());

        Crossword.Instance.selected.Clear();
        Crossword.Instance.strSelected.Clear();
        Crossword.Instance.selectedWord = "";
    }

    public void PonerMarcadoSeleccionada()
    {
        foreach (GameObject g in Crossword.Instance.selected)
            g.GetComponent<Letter>().marcada = true;
    }

    #region COMPROBACION DIRECCIONES

    /// <summary>
    /// Each predicate tests one direction from (h1,v1) to (h2,v2); the diagonal ones also need
    /// equal steps on both axes, so (0,0) to (2,3) matches none.
    /// </summary>
    private bool selecIzq(int h1, int v1, int h2, int v2)
    {
        if (h1 < h2 && v1 == v2)
            return true;

        return false;
    }

    private bool selecDer(int h1, int v1, int h2, int v2)
    {
        if (h1 > h2 && v1 == v2)
            return true;

        return false;
    }

    private bool selecArr(int h1, int v1, int h2, int v2)
    {
        if (h1 == h2 && v1 < v2)
            return true;

        return false;
    }

    private bool selecAba(int h1, int v1, int h2, int v2)
    {
        if (h1 == h2 && v1 > v2)
            return true;

        return false;
    }

    private bool selecAbaDer(int h1, int v1, int h2, int v2)
    {
        if (h1 > h2 && v1 > v2 && (h1 - h2) == (v1-v2))
            return true;

        return false;
    }

    private bool selecAbaIzq(int h1, int v1, int h2, int v2)
    {
        if (h1 < h2 && v1 > v2 && (h2 - h1) == (v1 - v2))
            return true;

        return false;
    }

    private bool selecArrDer(int h1, int v1, int h2, int v2)
    {
        if (h1 > h2 && v1 < v2 && (h1 - h2) == (v2-v1))
            return true;

        return false;
    }

    private bool selecArrIzq(int h1, int v1, int h2, int v2)
    {
        if (h1 < h2 && v1 < v2 && (h2 - h1) == (v2 - v1))
            return true;

        return false;
    }

    /// <summary>
    /// True only when this tile sits one step past (h2,v2) on each axis in the direction from
    /// (h1,v1), or equal to it on an axis where h1 and h2, or v1 and v2, are the same.
    /// </summary>
    private bool LineaRectaOLD(int h1, int v1, int h2, int v2)
    {
        if (h1 < h2 && horizontal != h2 + 1)
            return false;

        if (h1 > h2 && horizontal != h2 - 1)
            return false;

        if (h1 == h2 && horizontal != h2)
            return false;

        if (v1 < v2 && vertical != v2 + 1)
            return false;

        if (v1 > v2 && vertical != v2 - 1)
            return false;

        if (v1 == v2 && vertical != v2)
            return false;

        return true;
    }


    /// <summary>
    /// True when this tile lies at most one step from (h1,v1) on each axis, diagonals and the same
    /// cell included.
    /// </summary>
    private bool LineaRectaOLD(int h1, int v1)
    {
        if (h1 > horizontal && h1 - horizontal != 1)
            return false;

        if (h1 < horizontal && horizontal - h1 != 1)
            return false;

        if (v1 > vertical && v1 - vertical != 1)
            return false;

        if (v1 < vertical && vertical - v1 != 1)
            return false;

        return true;
    }
    #endregion



    /// <summary>
    /// iTween calls setAlpha on this object each update with a value going linearly from 1 to 0
    /// over tiempo seconds; FadeIn runs the same tween from 0 to 1.
    /// </summary>
    public void FadeOut(float tiempo)
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", tiempo, "easetype", "linear", "onupdate", "setAlpha"));
    }

    public void FadeIn(float tiempo)
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", tiempo, "easetype", "linear", "onupdate", "setAlpha"));
    }

    /// <summary>
    /// Keeps the RGB of every material on this object and its children, replacing only the alpha.
    /// </summary>
    public void setAlpha(float newAlpha)
    {
        foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>())
        {
            foreach (Material m in r.materials)
            {
                m.color = new Color(m.color.r, m.color.g, m.color.b, newAlpha);
            }
        }
    }
}
