// The start: does Unity's part and no more. Registers the two scenes, the prefabs and the
// animation events, loads the sample profile when none is saved (sign-in is not rebuilt), loads
// "MenuPrincipal" and reads typed commands, one a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Inicio
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Preparar();
        Console.WriteLine("Escribe órdenes (click, tap, drag, type, wait, pause, resume, key, show, quit):");
        string linea;
        while (!Motor.Terminado && (linea = Console.ReadLine()) != null)
        {
            if (linea.Trim().Length == 0 || linea.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + linea.Trim());
            Orden(linea.Trim());
        }
    }

    /// <summary>Registers scenes, prefabs and events, puts the sample player in place and loads the menu.</summary>
    public static void Preparar()
    {
        Motor.RegistrarEscena("MenuPrincipal", Escenas.ConstruirMenu);
        Motor.RegistrarEscena("SopaLetras", Escenas.ConstruirJuego);
        Escenas.RegistrarPrefabs();
        Escenas.RegistrarEventos();
        if (PlayerPrefs.GetString("Usuario", "").Length == 0)
            PlayerPrefs.SetString("Usuario", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "usuario_ejemplo.json")).Trim());
        Application.LoadLevel("MenuPrincipal");
        Motor.Esperar(2f);
    }

    /// <summary>One typed command.</summary>
    public static void Orden(string linea)
    {
        var p = linea.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (p[0])
        {
            case "click": // a UI button's onClick: SendMessage to the object
                var boton = GameObject.Find(p[1]);
                if (boton == null) { Console.WriteLine("no hay objeto activo " + p[1]); break; }
                boton.SendMessage(p[2]);
                Motor.Esperar(0.5f);
                break;
            case "tap":
                Pulsar(p[1], p[1]);
                break;
            case "drag":
                Pulsar(p[1], p[2]);
                break;
            case "type":
                var teclado = TouchScreenKeyboard.Abierto;
                if (teclado == null) { Console.WriteLine("no hay teclado abierto"); break; }
                teclado.text = p.Length > 1 ? linea.Substring(5) : "";
                Motor.Esperar(0.1f);
                teclado.Cerrar();
                Motor.Esperar(0.1f);
                break;
            case "wait":
                Esperar(float.Parse(p[1], CultureInfo.InvariantCulture));
                break;
            case "pause": pausado = true; Motor.Pausa(true); break;
            case "resume": pausado = false; Motor.Pausa(false); Motor.Esperar(0.5f); break;
            case "key":
                Input.Tecla(Enum.Parse<KeyCode>(p[1]));
                Motor.Esperar(0.5f);
                break;
            case "show": Console.Write(Pantalla.Mostrar()); break;
            case "quit": Motor.Salir(); break;
            default: Console.WriteLine("orden desconocida: " + p[0]); break;
        }
    }

    static bool pausado;
    /// <summary>While the app is in background nothing runs: time passes on the wall clock only.</summary>
    static void Esperar(float s)
    {
        if (pausado) System.Threading.Thread.Sleep((int)(s * 1000));
        else Motor.Esperar(s);
    }

    /// <summary>Press on one object, slide in a straight line to the other, release.</summary>
    static void Pulsar(string desde, string hasta)
    {
        var a = GameObject.Find(desde); var b = GameObject.Find(hasta);
        if (a == null || b == null) { Console.WriteLine("no hay objeto activo " + (a == null ? desde : hasta)); return; }
        Vector3 pa = a.transform.position, pb = b.transform.position;
        Input.Pulsar(pa);
        int pasos = Math.Max(1, (int)((pb - pa).magnitude / 20));
        for (int i = 1; i <= pasos; i++) Input.Mover(Vector3.Lerp(pa, pb, (float)i / pasos));
        Input.Soltar(pb);
        while (Input.Pendiente) Motor.Frame();
        Motor.Esperar(0.5f);
    }
}
