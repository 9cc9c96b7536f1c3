// The start's scene building: only the objects that carry the project's scripts, with the
// inspector values and references those scripts read (Unity's scene files are not written).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Escenas
{
    /// <summary>A scene object at a screen point (pixels, 1:1 with world units), under a parent if given.</summary>
    public static GameObject Objeto(string nombre, GameObject padre = null, float x = 0, float y = 0, bool activo = true)
    {
        var g = new GameObject(nombre);
        if (padre != null) g.transform.SetParent(padre.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        if (!activo) g.SetActive(false);
        return g;
    }

    /// <summary>An object with a collider of that size, reachable by tap and drag.</summary>
    public static GameObject Tocable(string nombre, GameObject padre, float x, float y, float ancho = 100, float alto = 100)
    {
        var g = Objeto(nombre, padre, x, y);
        g.AddComponent<BoxCollider>().size = new Vector3(ancho, alto, 1);
        return g;
    }

    /// <summary>A text on screen (EasyFontTextMesh) as a child object.</summary>
    public static EasyFontTextMesh Texto(string nombre, GameObject padre, string texto = "")
    {
        var t = Objeto(nombre, padre).AddComponent<EasyFontTextMesh>();
        t.Text = texto;
        return t;
    }

    /// <summary>Prefab templates: Prefabs/Personajes/personaje0–14 (Jugador, Animator, child "sombra").</summary>
    public static void RegistrarPrefabs()
    {
        for (int i = 0; i < 15; i++)
        {
            var p = new GameObject("personaje" + i);
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<Animator>();
            Objeto("sombra", p);
            p.AddComponent<Jugador>();
            Motor.RegistrarPrefab("Prefabs/Personajes/personaje" + i, p);
        }
        Resources.Cantidades["Imagenes/Space/nums"] = 6;
    }

    /// <summary>Animation events of the clips the code relies on.</summary>
    public static void RegistrarEventos()
    {
        Motor.RegistrarEvento("animacion_inicio", 3f, "Iniciar");
        Motor.RegistrarEvento("abrir_regalo", 1f, "MostrarEstrellas");
        RegistrarEventosJuego();
    }
}

/// <summary>What the screen holds: active popups, the texts of active objects, in a match the board.</summary>
public static class Pantalla
{
    public static string Mostrar()
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine("[escena " + Motor.EscenaActual + "]");
        var activos = Motor.Activos().ToList();
        var popups = activos.Where(g => g.name.StartsWith("popup")).Select(g => g.name).ToList();
        if (popups.Count > 0) s.AppendLine("popups: " + string.Join(", ", popups));
        foreach (var g in activos)
        {
            if (g.transform.lossyScale.x == 0 || g.transform.lossyScale.y == 0) continue;
            var textos = new List<string>();
            foreach (var t in g.GetComponents<EasyFontTextMesh>()) textos.Add(t.Text);
            foreach (var t in g.GetComponents<UnityEngine.UI.Text>()) textos.Add(t.text);
            if (!g.name.StartsWith("tile_")) foreach (var t in g.GetComponents<TextMesh>()) textos.Add(t.text);
            foreach (var t in textos.Where(t => !string.IsNullOrWhiteSpace(t)))
                s.AppendLine("  " + g.name + ": " + t.Replace("\\n", " ").Replace("\n", " "));
        }
        var crucigrama = Crossword.Instance;
        if (crucigrama != null && crucigrama.isActiveAndEnabled && crucigrama.wordMatrix != null)
        {
            // As the tiles appear: one scaled to nothing as ".", the one under the radar's signal in lowercase.
            var tiles = activos.Where(g => g.name.StartsWith("tile_")).ToDictionary(g => g.name);
            var senyales = activos.Where(g => g.name == "SenyalRadar(Clone)").Select(g => g.transform.position).ToList();
            s.AppendLine("tablero:");
            for (int j = 0; j < crucigrama.vertical; j++)
            {
                s.Append("  ");
                for (int i = 0; i < crucigrama.horizontal; i++)
                {
                    string letra = crucigrama.wordMatrix[i, j] ?? "?";
                    if (tiles.TryGetValue("tile_" + i + "_" + j, out var tile))
                    {
                        if (tile.transform.lossyScale.x == 0) letra = ".";
                        else if (senyales.Contains(tile.transform.position)) letra = letra.ToLower();
                    }
                    s.Append(letra.PadRight(2));
                }
                s.AppendLine();
            }
        }
        return s.ToString();
    }
}
