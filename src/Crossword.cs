/*
 * Builds and runs a word-search board on a grid of tile objects named tile_i_j. ReiniciarTablero
 * picks the words, PlaceWords and PlaceWord write them into wordMatrix and onto the tiles along
 * one of eight directions, and FillRest fills the remaining cells with random letters;
 * SetearTablero instead loads a board supplied from outside. Update turns a mouse or touch release
 * into Check, which matches selectedWord forward or reversed against placedWords and reports a hit
 * to juego. AciertoJugadorLocal and AciertoJugadorRemoto take a word and its tile names, mark the
 * tiles, store the word as solved and call TableroResuelto once solved reaches the number of
 * placed words. OnGUI copies placedWords into the palabras labels, and pausaGUI stops that while a
 * board is being replaced; Start must run first because it gives the tiles the names every method
 * looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Crossword : MonoBehaviour
{
    /// <summary>
    /// When true, ReiniciarTablero replaces words with the ';'-separated parts of dictionary's text
    /// and keeps maxWordsNumber; when false, every entry of words is wanted.
    /// </summary>
    public bool useDictionary;
    public TextAsset dictionary;
    public string[] words;
    /// <summary>
    /// Number of words ReiniciarTablero tries to collect into _words; raised to 1 when zero or
    /// negative.
    /// </summary>
    public int maxWordsNumber;
    /// <summary>
    /// Candidates longer than this are skipped; ReiniciarTablero clamps it to the larger of
    /// horizontal and vertical, e.g. 8 for an 8 by 6 grid.
    /// </summary>
    public int maxWordLength;
    /// <summary>
    /// Lets Check accept a selection read backwards; PlaceWords uses reversed directions whether or
    /// not this is set.
    /// </summary>
    public bool allowInverse;
    /// <summary>
    /// First index of wordMatrix and of the tile names (row in PlaceWord); vertical below is the
    /// second.
    /// </summary>
    public int horizontal;
    public int vertical;
    public float sensibility;
    public float spacing;
    public GameObject tile;
    public GameObject background;
    [HideInInspector]
    public string selectedWord = "";
    [HideInInspector]
    public List<GameObject> selected = new List<GameObject>();
    /// <summary>
    /// Passed with a hit to juego.palabraAcertada; cleared by Check along with selected.
    /// </summary>
    public List<string> strSelected = new List<string>();
    /// <summary>
    /// Keys the remote player solved; OnGUI shows these in correctColorRemoteWord instead of green.
    /// </summary>
    public List<String> lstSolvedRemote = new List<String>();
    /// <summary>
    /// Last object under the pointer ray, set by Update while the button is held and on release.
    /// </summary>
    public GameObject current;
    [HideInInspector]
    public bool ready = false;
    /// <summary>
    /// Words chosen for the board, upper-cased by ReiniciarTablero; the solve methods look here to
    /// decide which orientation of a solved word to store.
    /// </summary>
    public Dictionary<string, bool> _words = new Dictionary<string, bool>();
    /// <summary>
    /// Words actually written on the board, keyed as written, with true once solved; it can hold
    /// fewer entries than _words when placement fails.
    /// </summary>
    public Dictionary<string, bool> placedWords = new Dictionary<string, bool>();
    public Color defaultColor;
    public Color selectedColor;
    [HideInInspector]
    public bool correct;
    /// <summary>
    /// Scratch reference for tile lookups by name.
    /// </summary>
    private GameObject temp;
    public Color correctColor;
    public Color correctColorRemote;
    public Color correctColorRemoteWord;
    public Color correctIntersectionVerde;
    public Color correctIntersectionRojo;




    /// <summary>
    /// Starts as the background reference itself; InstantiateBackground replaces it with a new
    /// copy.
    /// </summary>
    private GameObject backgroundObj;
    /// <summary>
    /// Solve events since the last board setup; reaching placedWords.Count ends the board.
    /// </summary>
    private int solved;




    /// <summary>
    /// Filler letters for FillRest, drawn uniformly.
    /// </summary>
    private string[] letters = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "Z", "X", "Y", "W" };
    /// <summary>
    /// One-letter string per cell, indexed [horizontal, vertical]; an empty string marks a free
    /// cell while a board is built.
    /// </summary>
    public string[,] wordMatrix;
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Direction batches tried by PlaceWords, shared by all words of one board.
    /// </summary>
    private int marker;
    public JuegoManager juego;
    public bool pausaGUI = false; //si esta en true se para el dibujado de la gui

    [SerializeField]
    private EasyFontTextMesh[] palabras;
    public Camera camaraJuego;

    /// <summary>
    /// One entry per word PlaceWord writes, with its tile names; encontrada here is tracked apart
    /// from the flags in placedWords.
    /// </summary>
    public List<PalabraColocada> palabrasColocadas;
    public List<PalabraColocada> palabrasColocadasRestantes; //solo son las que quedan por encontrar

    public List<GameObject> letrasRandom; //lista de letras que se ponen por aleatorio


    /// <summary>
    /// Set by Awake, so with several Crossword objects it holds the last one to wake.
    /// </summary>
    private static Crossword instance;
    public static Crossword Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        backgroundObj = background;

        //Rename each tile
        int counter = 63;

        // Tiles found as tile_0_0 (counter) are renamed tile_i_j with counter falling per tile: in
        // an 8 by 8 grid (63) becomes tile_0_0, (62) tile_0_1, down to (0) as tile_7_7. Every
        // later lookup uses the new names; a missing tile makes Find return null and the rename
        // throw.
        for (int i = 0; i < horizontal; i++)
        {
            for (int j = 0; j < vertical; j++)
            {
                temp = GameObject.Find("tile_0_0 (" + counter + ")");
                temp.name = "tile_" + i.ToString() + "_" + j.ToString();
                counter--;
            }
        }



        // Created here, so ReiniciarTablero, which clears these lists, must not run before Start.
        palabrasColocadas = new List<PalabraColocada>();


        palabrasColocadasRestantes = new List<PalabraColocada>();




        letrasRandom = new List<GameObject>();
    }

    public void SetearTablero(Dictionary<string, bool> _wordsRemoto, Dictionary<string, bool> placedWordsRemoto, string[,] wordMatrixRemoto)
    {
        // Stops OnGUI from writing labels while placedWords is swapped and the labels are blanked.
        pausaGUI = true;
        solved = 0;

        _words = _wordsRemoto;
        selected = new List<GameObject>();
        strSelected = new List<string>();
        lstSolvedRemote = new List<string>();


        placedWords = placedWordsRemoto;



        //Limpia texto
        palabras[0].Text = "";
        palabras[1].Text = "";
        palabras[2].Text = "";
        palabras[3].Text = "";
        palabras[4].Text = "";
        palabras[5].Text = "";


        // The matrix must be at least horizontal by vertical, or the indexing below throws.
        wordMatrix = wordMatrixRemoto;

        //Pone las letras en los cuadradillos
        for (int i = 0; i < horizontal; i++)
        {
            for (int j = 0; j < vertical; j++)
            {
                temp = GameObject.Find("tile_" + i.ToString() + "_" + j.ToString());
                temp.GetComponent<Letter>().letter.text = wordMatrix[i,j];
                temp.GetComponent<Letter>().horizontal = i;
                temp.GetComponent<Letter>().vertical = j;
                temp.GetComponent<Letter>().solved = false;
                temp.GetComponent<Letter>().solvedRemote = false;
                temp.GetComponent<Letter>().marcada = false;
            }
        }

        DesmarcarTablero();


        selectedWord = "";

        pausaGUI=false;
    }

    /// <summary>
    /// Builds a new random board: picks words into _words, resets wordMatrix and the tile flags,
    /// places the words, fills the rest, and starts over when too few were placed.
    /// </summary>
    public void ReiniciarTablero()
    {
        solved = 0;
        List<string> candidatas = new List<string>();
        pausaGUI=true;

        //Limpia todo
        _words = new Dictionary<string, bool>();
        selected = new List<GameObject>();
        strSelected = new List<string>();
        lstSolvedRemote = new List<string>();


        placedWords = new Dictionary<string, bool>();


        // placedWords gets a new dictionary but palabrasColocadas is cleared in place, so anything
        // holding this list sees it empty.
        palabrasColocadas.Clear();

        //limpia el texto de las palabras colocadas
        palabras[0].Text = "";
        palabras[1].Text = "";
        palabras[2].Text = "";
        palabras[3].Text = "";
        palabras[4].Text = "";
        palabras[5].Text = "";


        int contador = 0;

        if (useDictionary)
        {
            words = dictionary.text.Split(';');
        }
        else
        {
            // A fixed list wants every entry, e.g. 6 words give maxWordsNumber 6.
            maxWordsNumber = words.Length;
        }

       

        if (maxWordsNumber <= 0)
        {
            maxWordsNumber = 1;
        }

        //Clamp values
        maxWordLength = Mathf.Clamp(maxWordLength, 0, (vertical < horizontal ? horizontal : vertical));

        // Each pass reshuffles words and tops _words up; candidates that repeat a chosen key are
        // skipped, so the loop repeats until enough distinct words are in.
        while (_words.Count < maxWordsNumber)
        {
            candidatas.Clear();



            // Shuffles the words field itself, so its order stays changed after this call.
            Desordena(words); //desorden el array de todas las palabras

            contador = 0;

            // Collects up to maxWordsNumber+1 candidates that neither contain nor sit inside an
            // earlier pick, so no hidden word shows up inside another; it stops at the end of the
            // array, which a fixed list, wanting all its words, always reaches.
            while (candidatas.Count<maxWordsNumber+1 && contador < words.Length) //coge las palabras que estan desordenadas
            {

                //si la palabra nueva no esta contenida en ninguna palabra anterior, hacerlo ya que se tienen que ver su palabra entera
                if (words[contador].Length <= maxWordLength && checkPalabraenPalabra( words[contador], candidatas))
                {
                        candidatas.Add(words[contador]);
                }

                
                contador++;
            }


            // Takes the first maxWordsNumber candidates; keys are upper-cased, so casa and CASA
            // count as one word.
            for (int i = 0; i < maxWordsNumber; i++)
            {
                //una vez tenga todas las palabras parar
                if (_words.Count < maxWordsNumber && !_words.ContainsKey(candidatas[i].ToUpper()) && !_words.ContainsKey(candidatas[i]))
                {
                    _words.Add(candidatas[i].ToUpper(), false);
                }
            }
        }

        //Clamp values...
        sensibility = Mathf.Clamp01(sensibility);

        // A fresh matrix of empty strings; PlaceWord only writes where a cell is empty or already
        // holds the same letter.
        wordMatrix = new string[horizontal, vertical];

        //Pone las letras en los cuadradillos
        for (int i = 0; i < horizontal; i++)
        {

            for (int j = 0; j < vertical; j++)
            {
                // Tile text is not cleared here; PlaceWord and FillRest between them write every
                // cell's text afresh.
                temp = GameObject.Find("tile_" + i.ToString() + "_" + j.ToString());
                temp.GetComponent<Letter>().horizontal = i;
                temp.GetComponent<Letter>().vertical = j;
                temp.GetComponent<Letter>().solved = false;
                temp.GetComponent<Letter>().solvedRemote = false;
                temp.GetComponent<Letter>().marcada = false;

                wordMatrix[i,j] = "";
            }

        }



        // Order matters: FillRest fills only the cells PlaceWords left empty.
        PlaceWords();
        FillRest();

        // Fewer than six placed words would leave labels blank, so the board is rebuilt, unless
        // fewer are wanted; the recursion has no depth limit.
        if (placedWords.Count < Mathf.Min(6, maxWordsNumber))
        {
            ReiniciarTablero();
        }
        else
        {
            // Called only by the build that placed enough words, not by the ones that started
            // over.
            juego.reinicioDefinitivo();
        }

        // Runs at every recursion level once the inner build returns, as does the pausaGUI reset.
        DesmarcarTablero();

        pausaGUI = false;
    }



    /// <summary>
    /// Returns false only for an eight-letter word when contador is above zero; any other input
    /// gives true.
    /// </summary>
    public bool checkPalabrasDeOcho(string palabra, int contador)
    {

        if (palabra.Length == 8 && contador > 0)
        {
            return false;
        }

        else
        {
            return true;
        }
        
    }

    /// <summary>
    /// Case-insensitive test that newStr neither contains nor lies inside any item of listaStr; an
    /// empty list gives true. Example: CAT against a list holding cats is rejected, and an equal
    /// word is rejected too, since equal lengths take the second branch.
    /// </summary>
    public bool checkPalabraenPalabra(string newStr, List<string> listaStr)
    {

        bool valida = true;


        //recorrer la lista
        foreach (var item in listaStr)
        {
            //mirar si la palabra es mayor que la que voy a añadir

                if (newStr.Length > item.Length)
                {
                    if (newStr.ToUpper().Contains(item.ToUpper()))
                    {
                      valida = false;
                    }
                }

                else
                {
                    if (item.ToUpper().Contains(newStr.ToUpper()))
                    {
                        valida = false;
                    }
                }
            
        }

        return valida;

    }







    /// <summary>
    /// quitar las marcas rojas verdago oros
    /// </summary>
    public void DesmarcarTablero()
    {
        for (int i = 0; i < horizontal; i++)
        {
            for (int j = 0; j < vertical; j++)
            {
                temp = GameObject.Find("tile_" + i.ToString() + "_" + j.ToString());

                // Letter.Reiniciar clears each tile's highlight; the tiles must already carry
                // their tile_i_j names.
                temp.GetComponent<Letter>().Reiniciar();
            }
        }
    }




    /// <summary>
    /// Places backgroundObj at the screen centre, at the main camera's near-plane distance
    /// converted through camaraJuego.
    /// </summary>
    void CenterBackground()
    {
        //Convert screen center to world position
        backgroundObj.transform.position = camaraJuego.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
    }

    /// <summary>
    /// Creates the background behind the grid with integer halving, subtracting one tile step from
    /// x unless horizontal alone is odd and from z unless vertical alone is odd: with scale 1,
    /// spacing 1, horizontal 7 and vertical 8 it lands at x 3, z 3.
    /// </summary>
    void InstantiateBackground()
    {
        if ((horizontal % 2 != 0) && (vertical % 2 == 0))
        {
            backgroundObj = Instantiate(background, new Vector3(tile.transform.localScale.x * spacing * (horizontal / 2), 1f, tile.transform.localScale.z * spacing * (vertical / 2) - tile.transform.localScale.z * spacing), Quaternion.identity) as GameObject;
        }
        else if ((horizontal % 2 == 0) && (vertical % 2 != 0))
        {
            backgroundObj = Instantiate(background, new Vector3(tile.transform.localScale.x * spacing * (horizontal / 2) - tile.transform.localScale.x * spacing, 1f, tile.transform.localScale.z * spacing * (vertical / 2)), Quaternion.identity) as GameObject;
        }
        else
        {
            backgroundObj = Instantiate(background, new Vector3(tile.transform.localScale.x * spacing * (horizontal / 2) - tile.transform.localScale.x * spacing, 1f, tile.transform.localScale.z * spacing * (vertical / 2) - tile.transform.localScale.z * spacing), Quaternion.identity) as GameObject;
        }

        // Turned 180 degrees about x; its scale spans the grid, using the tile's x scale for both
        // sides.
        backgroundObj.transform.eulerAngles = new Vector3(180f, 0f, 0f);

        backgroundObj.transform.localScale = new Vector3(tile.transform.localScale.x * spacing * horizontal, 1f, tile.transform.localScale.x * spacing * vertical);
    }

    /// <summary>
    /// Mouse input is read on every platform; touches are read only on Android and iPhone players.
    /// </summary>
    void Update()
    {
        //For PC
        if (Input.GetMouseButton(0))
        {
            ray = camaraJuego.ScreenPointToRay(Input.mousePosition);
            if ((Physics.Raycast(ray, out hit)))
            {
                current = hit.transform.gameObject;
            }

            ready = true;
        }

        // The ray is cast again on release so current is the object under the pointer when Check
        // runs.
        if (Input.GetMouseButtonUp(0))
        {
            ray = camaraJuego.ScreenPointToRay(Input.mousePosition);
            if ((Physics.Raycast(ray, out hit)))
            {
                current = hit.transform.gameObject;
            }

            Check();
        }

        //For mobiles
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Two passes over the touches: any touch that began sets ready, and each touch that
            // ended calls Check, so two touches ending in one frame check twice.
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    ready = true;
                }
            }

            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    Check();
                }
            }
        }
    }

    /// <summary>
    /// Matches selectedWord against placedWords ignoring case and the keys' outer spaces, reports
    /// the first unsolved match to juego while it says time remains, then always clears the
    /// selection. Example: with CASA placed, allowInverse on and the letters dragged as ASAC, the
    /// reverse matches and CASA is reported.
    /// </summary>
    private void Check()
    {
        // If correct is already true, the matching pass is skipped.
        if (!correct)
        {
            foreach (KeyValuePair<string, bool> palabra in placedWords)
            {
                if (selectedWord.ToLower() == palabra.Key.Trim().ToLower())
                {
                    correct = true;
                }

                if (allowInverse && Inverse(selectedWord.ToLower()) == palabra.Key.Trim().ToLower())
                {
                    correct = true;
                }


            }
        }


        // Entries already solved (value true) are passed over, so selecting a found word again
        // reports nothing.
        if (correct)
        {
            foreach (KeyValuePair<string, bool> palabra in placedWords)
            {
                //jugador local acierta
                if (selectedWord.Trim().ToLower() == palabra.Key.Trim().ToLower() && palabra.Value == false  && juego.DentroDeTiempo()) { 

                    //todavia no ha sido seleccionada la palabra de la lista
                    juego.palabraAcertada(1,selectedWord, strSelected);
                    // palabrasColocadas is flagged with the selection as dragged, forward or
                    // reversed.
                    MarcarPalabraColocada(selectedWord);
                    break;
                }
                else if (Inverse(selectedWord.Trim().ToLower()) == palabra.Key.Trim().ToLower() && palabra.Value == false && juego.DentroDeTiempo())
                {
                    // The word is reported in the orientation it has in placedWords, not as
                    // dragged.
                    juego.palabraAcertada(1, Inverse(selectedWord), strSelected);

                    MarcarPalabraColocada(selectedWord);

                    break;
                }
            }
        }

        // Runs whether or not anything matched.
        ready = false;
        selected.Clear();
        strSelected.Clear();
        selectedWord = "";
        correct = false;
    }


    /// <summary>
    /// Returns a random filler tile from the last FillRest; with no filler tiles the index is out
    /// of range and it throws.
    /// </summary>
    public GameObject GetLetraNoUtilizada()
    {


        return letrasRandom.ToArray()[UnityEngine.Random.Range(0, letrasRandom.Count)];
    }


    public void MarcarPalabraColocada(string s)
    {

        foreach (var item in this.palabrasColocadas)
        {

           // Flags every entry ecualsAndInverse accepts, not only the first.
           if (item.ecualsAndInverse(s))
            {

                item.encontrada = true;
            }
        }
    }


    /// <summary>
    /// Counts entries of palabrasColocadas not yet flagged encontrada.
    /// </summary>
    public int getPalabrasRestantesPanel()
    {

        int dev = 0;

        foreach (var item in palabrasColocadas)
        {
            if (!item.encontrada)
            {
                dev++;
            }

        }


        return dev;
    }

    /// <summary>
    /// Rebuilds palabrasColocadasRestantes, picks a random unfound word and writes
    /// marcarComoEncontrada to its encontrada, so false leaves it unfound. When none remain,
    /// Range(0, 0) gives 0, indexing the empty array throws, and null is returned.
    /// </summary>
    public PalabraColocada getPalabraNoEncontrada(bool marcarComoEncontrada)
    {
        try
        {
            palabrasColocadasRestantes.Clear();

            foreach (var item in this.palabrasColocadas)
            {
                if (!item.encontrada)
                {
                    palabrasColocadasRestantes.Add(item);
                }


            }


            PalabraColocada dev = palabrasColocadasRestantes.ToArray()[UnityEngine.Random.Range(0, palabrasColocadasRestantes.Count)];

            dev.encontrada = marcarComoEncontrada;

            return dev;
        }
        catch (Exception)
        {

            return null;
        }

       

    }



    /// <summary>
    /// Applies a local solve: plays a sound by word length, marks each tile named in strLetras
    /// solved and unmarked with a trail, puts stars and the letter count on the last tile, stores
    /// the word as solved and checks for a finished board.
    /// </summary>
    public void AciertoJugadorLocal( string palabra, string strLetras)
    {

        // Only lengths 3 to 8 get a sound; other lengths play none.
        if (palabra.Length==3 || palabra.Length == 4)
        {
            juego.audio.Play("collect1");
        }
        if (palabra.Length == 5 || palabra.Length==6)
        {
            juego.audio.Play("collect2");
        }
        if (palabra.Length == 7 || palabra.Length == 8)
        {
            juego.audio.Play("collect3");
        }

        // strLetras has PlaceWord's form, e.g. tile_3_2;tile_4_2;tile_5_2; each name must match a
        // tile, or Find returns null and this throws.
        string[] lstLetras = strLetras.Split(';');

        //sonido y acierto local, explosiones grandes


        GameObject letra = null;

        for (int i = 0; i < lstLetras.Length; i++)
        {

           GameObject.Find(lstLetras[i]).GetComponent<Letter>().solved= true;
           GameObject.Find(lstLetras[i]).GetComponent<Letter>().marcada= false;

            letra = GameObject.Find(lstLetras[i]);

           

            juego.efectoEstelas(letra,1,false);

        }



        juego.efectoEstrellas(letra);

        //num letras
        juego.mostrarNumLetras(palabra.Length, letra);

        

        // Both orientations are removed, then the one found in _words is added back with true;
        // lookups are case-sensitive, so palabra must be in the keys' case (upper case for boards
        // built by ReiniciarTablero).
        placedWords.Remove(palabra);
        placedWords.Remove(Inverse(palabra));

        if (_words.ContainsKey(palabra))
            placedWords.Add(palabra, true);
        else if (_words.ContainsKey(Inverse(palabra)))
            placedWords.Add(Inverse(palabra), true);

        //comprobar si el tablero esta resuelto
        solved++;

        // solved is not tied to a particular word, so each call counts once; e.g. with 6 placed
        // words the sixth call ends the board.
        if (solved == placedWords.Count) { 
            juego.TableroResuelto();
        }

    }


    /// <summary>
    /// Same bookkeeping as a local solve, but tiles also get solvedRemote, the trail uses style 2,
    /// no length sound or stars appear, and the stored key goes into lstSolvedRemote so OnGUI
    /// colours it differently.
    /// </summary>
    public void AciertoJugadorRemoto(string palabra, string strLetras)
    {
        juego.audio.Play("acierto_rival");

        string[] lstLetras = strLetras.Split(';');

        //sonido y acierto remoto , explosiones viles
         for (int i = 0; i < lstLetras.Length; i++)
        {

            GameObject.Find(lstLetras[i]).GetComponent<Letter>().solved = true;
            GameObject.Find(lstLetras[i]).GetComponent<Letter>().solvedRemote = true;
            GameObject.Find(lstLetras[i]).GetComponent<Letter>().marcada = false;

            juego.efectoEstelas(GameObject.Find(lstLetras[i]),2,false);
        }


        placedWords.Remove(palabra);
        placedWords.Remove(Inverse(palabra));

        if (_words.ContainsKey(palabra))
        {
            placedWords.Add(palabra, true);
            lstSolvedRemote.Add(palabra);
        }
        else if (_words.ContainsKey(Inverse(palabra)))
        {
            placedWords.Add(Inverse(palabra), true);
            lstSolvedRemote.Add(Inverse(palabra));
        }


        //comprobar si el tablero esta resuelto
        solved++;

        if (solved == placedWords.Count) { 
            juego.TableroResuelto();
        }

    }

    /// <summary>
    /// Tries up to 300 random starts per random direction, picking a new direction after each
    /// failed batch; marker counts the batches of one board and stops retrying once it passes 500,
    /// so later words may stay unplaced.
    /// </summary>
    private void PlaceWords()
    {
        // System.Random for positions and directions, while filler letters and shuffling use
        // UnityEngine.Random.
        System.Random r = new System.Random();
        marker = 0;

        //numero de intentos para colocar una palabra: 300

        foreach (KeyValuePair<string, bool> word in _words)
        {

            string w = word.Key.Trim();

            bool isPlaced = false;

            while (!isPlaced)
            {


                int attempts = 0;

                int dirX = 0;
                int dirY = 0;

                // dirX and dirY each range over -1, 0 and 1; the pair (0, 0) is redrawn, leaving
                // eight directions.
                while (dirX==0 && dirY == 0)
                {
                    dirX = r.Next(3) - 1;
                    dirY = r.Next(3) - 1;
                }

                while (!isPlaced && attempts < 300)
                {
                    // row picks the first matrix index from horizontal, col the second from
                    // vertical.
                    int row = r.Next(horizontal);
                    int col = r.Next(vertical);
                    isPlaced = PlaceWord(w.ToUpper(), row, col, dirX, dirY);
                    attempts++;
                }
                
                marker++;
                
                // This break ends only the current word's retries; since marker is reset only when
                // PlaceWords starts, each later word gets exactly one batch of 300.
                if (marker > 500)
                    break;




            }
        }
    }

    /// <summary>
    /// Writes word from [row, col] stepping by (dirx, diry) if it fits and agrees with letters
    /// already there, records it in placedWords and palabrasColocadas, and returns whether it did.
    /// </summary>
    private bool PlaceWord(string word, int row, int col, int dirx, int diry)
    {
        // Bounds checks: with horizontal 8 and a five-letter word going up the first index, row 3
        // fits (cells 3 to 7); going down it needs row of at least 5 (cells 5 down to 1).
        if ((dirx > 0) && (row + word.Length > horizontal))
            return false;
        if ((dirx < 0) && (row - word.Length < 0))
            return false;
        if ((diry > 0) && (col + word.Length > vertical))
            return false;
        if ((diry < 0) && (col - word.Length < 0))
            return false;
        if (col==vertical)
            return false;
        
        //Check just the selected tiles
        for (int c = 0; c < word.Length; c++)
        {
            // A filled cell must already hold this word's letter, so words may cross on a shared
            // letter; the check finishes before anything is written.
            if (!String.IsNullOrEmpty(wordMatrix[c * dirx + row, c * diry + col]))
            {
                if (wordMatrix[c * dirx + row, c * diry + col][0] != word[c])
                    return false;
            }
                
        }
        
        // Add throws on a key already present; keys come from _words, which holds each word once.
        placedWords.Add(word, false);

        char[] letter = word.ToCharArray();

        string strLetras = "";

        for (int i = 0; i < letter.Length; i++)
        {


            wordMatrix[i * dirx + row, i * diry + col] = letter[i].ToString();


            //Find tiles and change values

            GameObject.Find("tile_" + (i * dirx + row).ToString() + "_" + (i * diry + col).ToString()).GetComponent<Letter>().letter.text = letter[i].ToString();


            // Builds the tile-name list the solve methods later split, with ';' between names.
            if (strLetras.Length>0)
            {
                strLetras += ";";
            }

             strLetras += "tile_" + (i * dirx + row).ToString() + "_" + (i * diry + col).ToString();
        }



        //lista de las palabras con sus letras

        palabrasColocadas.Add(new PalabraColocada(word, strLetras));



        return true;
    }

    /// <summary>
    /// Fills each cell still empty after PlaceWords with a random letter and keeps those tiles in
    /// letrasRandom for GetLetraNoUtilizada.
    /// </summary>
    private void FillRest()
    {

        letrasRandom.Clear();

        for (int i = 0; i < horizontal; i++)
        {

            for (int j = 0; j < vertical; j++)
            {
                if (wordMatrix[i, j] == "")
                {




                    wordMatrix[i, j] = letters[UnityEngine.Random.Range(0, letters.Length)];
                    GameObject.Find("tile_" + i.ToString() + "_" + j.ToString()).GetComponent<Letter>().letter.text = wordMatrix[i, j];


                    //lista de letras blancas por si hay alguna que interferece en la primaria, ponerla en blanco
                    letrasRandom.Add(GameObject.Find("tile_" + i.ToString() + "_" + j.ToString()));

                }
            }
        }
    }


    /// <summary>
    /// Fisher-Yates shuffle in place: Range's upper bound is exclusive, so r runs from t to the
    /// last index, e.g. t 0 over 5 words picks 0 to 4.
    /// </summary>
    private void Desordena(string[] words)
    {
        for (int t = 0; t < words.Length; t++)
        {
            string tmp = words[t];
            int r = UnityEngine.Random.Range(t, words.Length);
            words[t] = words[r];
            words[r] = tmp;
        }
    }

    /// <summary>
    /// Returns word reversed, e.g. CASA gives ASAC; an empty string gives an empty string.
    /// </summary>
    public string Inverse(string word)
    {
        string result = "";
        char[] array = word.ToCharArray();

        //Invert using for, beginning at array.Length to 0
        for (int i = array.Length - 1; i >= 0; i--)
        {
            result += array[i];
        }

        return result;
    }

    /// <summary>
    /// On each GUI event while pausaGUI is false, copies placedWords into the labels one per entry
    /// in enumeration order, so placedWords must not hold more entries than palabras.
    /// </summary>
    void OnGUI()
	{
        GUILayout.BeginVertical();

        int z = 0;

        if (!pausaGUI) {

            foreach (var element in placedWords)
            {
                palabras[z].Text = element.Key;

                // Solved words turn correctColorRemoteWord if the remote player found them and
                // green otherwise; unsolved ones stay white.
                if (element.Value)
                {
                    //palabra es acertada pero esta en la lista de acertadas remotos
                    if (lstSolvedRemote.Contains(element.Key))
                    {
                        palabras[z].FontColorTop = correctColorRemoteWord;
                        palabras[z].FontColorBottom = correctColorRemoteWord;
                    }
                    else
                    {
                        palabras[z].FontColorTop = Color.green;
                        palabras[z].FontColorBottom = Color.green;

                    }


                }
                else
                {
                    palabras[z].FontColorTop = Color.white;
                    palabras[z].FontColorBottom = Color.white;
                }

                z++;
            }

        }

        GUILayout.EndVertical();
	}
}
