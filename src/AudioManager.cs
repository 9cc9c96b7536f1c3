/*
 * Loads each file in soundFiles into Android native audio, keeps the loaded sounds in a list keyed
 * by file name, and plays one music source picked at random while music is enabled. Start first
 * reads the sound and music flags from the saved config, then creates a pool of 16, loads the
 * files through Sonido, sets init and starts the music. A Play call made before init stores its
 * key in one field and replays it 0.2 seconds later, so a second early call replaces the first
 * key. On quit every loaded file is unloaded before the pool is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public bool sonidoON = true;
    public bool musicaON = true;
    public string escena = "";
    bool init;

    private AudioSource UnityAudioAbrir;
    private AudioSource UnityAudioCerrar;
    public AudioSource[] musicas;
    private string keyInit = "";

    public string[] soundFiles = new string[1];
    /// <summary>
    /// A list of pairs, not a dictionary, so getSonido scans it in order and the first entry with a
    /// duplicate name wins.
    /// </summary>
    private List<KeyValuePair<string, Sonido>> sonidos = new List<KeyValuePair<string, Sonido>>();
    int idMusicaPlaying = -1;

    int FileIDAbrir;
    int SoundIDAbrir;
    int FileIDCerrar;
    int SoundIDCerrar;

    // Use this for initialization
    void Start()
    {
        sonidoON = ConfigManager.CargarConfig().Sonido;
        musicaON = ConfigManager.CargarConfig().Musica;

        AndroidNativeAudio.makePool(16);
        foreach (string f in soundFiles)
        {
            this.InitSonido(f);
        }
        init = true;
        PlayMusica();
    }

    public void setMusica(bool b)
    {
        musicaON = b;
        if (b)
        {
            PlayMusica();
        }
        else
        {
            PararMusica();
        }
    }

    public void PlayMusica()
    {
        if (musicaON && musicas.Length != 0)
        {
            // Random.Range with int bounds excludes the upper bound: with 3 sources it picks 0, 1
            // or 2. The index is kept so PararMusica stops the same source.
            idMusicaPlaying = Random.Range(0, musicas.Length);
            musicas[idMusicaPlaying].Play();
        }
    }

    public void PararMusica()
    {
        // Nothing to stop while no track has been picked yet, e.g. with music off since the start.
        if (idMusicaPlaying >= 0)
            musicas[idMusicaPlaying].Stop();
    }

    private void InitSonido(string fichero)
    {
        Sonido s = new Sonido();
        s.Init(fichero, gameObject);
        sonidos.Add(new KeyValuePair<string, Sonido>(s.Nombre, s));
    }


    /// <summary>
    /// Linear search by exact name; returns null when no loaded sound has that name.
    /// </summary>
    private Sonido getSonido(string key)
    {
        foreach (KeyValuePair<string, Sonido> s in sonidos)
        {
            if (key.Equals(s.Key))
            {
                return s.Value;
            }
        }
        return null;
    }

    void OnApplicationQuit()
    {
        foreach (KeyValuePair<string, Sonido> s in sonidos)
        {
            s.Value.liberar();
        }
        AndroidNativeAudio.releasePool();
    }


    public void PlayBoton()
    {
        Play("boton");
    }

    public void PlayCerrarPopup()
    {
        Play("cerrar_popup");
    }


    private void PlayInit()
    {
        Play(keyInit);
    }

    public void Play(string key)
    {
        if (!init)
        {
            this.keyInit = key;
            // PlayInit calls Play again, so if init is still false the key is stored and
            // rescheduled once more.
            Invoke("PlayInit", 0.2f);
        }
        else
        {
            if (sonidoON)
            {
                getSonido(key).Play();
            }
        }
    }
}

public class Sonido
{
    public string Nombre;
    public AudioSource UnityAudio;
    public string Fichero;

    int FileID;
    int SoundID;

    public void liberar()
    {
        AndroidNativeAudio.unload(FileID);
    }

    public void Init(string source, GameObject parent)
    {
        Nombre = getNombreFichero(source);
        // The returned id is kept for later play and unload calls.
        FileID = AndroidNativeAudio.load(source, false, null);

    }

    private string getNombreFichero(string s)
    {
        var t = s
            .Replace(".ogg", "")
            .Replace(".wav", "")
            .Replace(".mp3", "");
        // Takes the part after the last '/', e.g. "sfx/boton.ogg" gives "boton". The extensions
        // are removed anywhere in the string, not only at the end.
        return t.Split('/')[t.Split('/').Length - 1];
    }

    public void Play()
    {
        SoundID = AndroidNativeAudio.play(FileID, 1f, -1f, 1, 0, 1f);
    }
}
