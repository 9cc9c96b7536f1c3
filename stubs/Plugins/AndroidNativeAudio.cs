// Stand-in for the AndroidNativeAudio asset-store plugin (sound effects through Android's native
// SoundPool). Not the vendor's code: written from the game's calls. No sound is made; the loaded
// files and every play are recorded (and logged) so the game's sound calls can be seen.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeAudio
{
    /// <summary>Loaded files by id; unloaded ids are removed.</summary>
    public static readonly Dictionary<int, string> Cargados = new Dictionary<int, string>();
    /// <summary>Every play, in order: the file played.</summary>
    public static readonly List<string> Reproducidos = new List<string>();
    static int siguienteFichero = 1, siguienteSonido = 1;

    public static void makePool(int maxStreams) { }

    public static void releasePool() => Cargados.Clear();

    /// <summary>Loads a sound file and returns its id; the callback, if any, gets the id once loaded.</summary>
    public static int load(string audioFile, bool usePersistentDataPath = false, Action<int> callback = null)
    {
        int id = siguienteFichero++;
        Cargados[id] = audioFile;
        callback?.Invoke(id);
        return id;
    }

    public static void unload(int fileID) => Cargados.Remove(fileID);

    /// <summary>Plays a loaded file; returns a stream id, or 0 when the id is not loaded (as a failed play).</summary>
    public static int play(int fileID, float leftVolume = 1, float rightVolume = -1, int priority = 1, int loop = 0, float rate = 1)
    {
        if (!Cargados.TryGetValue(fileID, out var fichero)) return 0;
        Reproducidos.Add(fichero);
        Debug.Log("[sonido] " + fichero);
        return siguienteSonido++;
    }
}
