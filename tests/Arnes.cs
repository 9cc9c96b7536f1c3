using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test: a fresh server stand-in on a free local port, a fresh data folder, the start's
/// scenes, and the typed commands a player would use.
/// </summary>
public abstract class Arnes : IDisposable
{
    Microsoft.AspNetCore.Builder.WebApplication servidor;
    protected readonly string datos = Path.Combine(Path.GetTempPath(), "sopa-test-" + Guid.NewGuid().ToString("N"));
    string estadoServidor;

    /// <summary>What the game printed: an exception fails the test.</summary>
    protected readonly System.Collections.Generic.List<string> salida = new System.Collections.Generic.List<string>();

    protected Arnes()
    {
        UnityEngine.Debug.Salida = salida.Add;
        Environment.SetEnvironmentVariable("SOPA_DATOS", datos);
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        PlayerPrefs.Recargar();
        Input.Limpiar();
        Motor.Terminado = false;
    }

    /// <summary>Saved settings as a player who finished both tutorials (the first run writes the defaults).</summary>
    protected void SinTutoriales(int idioma = 0)
    {
        var c = ConfigManager.CargarConfig();
        c.Aux1 = "6"; c.Aux2 = "9"; c.Idioma = idioma;
        ConfigManager.GuardarConfig(c);
    }

    /// <summary>The sample player with another balance, on the server and in the saved profile.</summary>
    protected void ConGemas(int gemas)
    {
        var semilla = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "datos.json"));
        estadoServidor = Path.Combine(datos, "servidor.json");
        Directory.CreateDirectory(datos);
        File.WriteAllText(estadoServidor, new System.Text.RegularExpressions.Regex("\"Gemas\": \"3000\"").Replace(semilla, "\"Gemas\": \"" + gemas + "\"", 1));
        Perfil(u => u.Gemas = "" + gemas);
    }

    /// <summary>The sample profile, changed, saved as the player's.</summary>
    protected void Perfil(Action<Usuario> cambio)
    {
        var u = JsonMapper.ToObject<Usuario>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "usuario_ejemplo.json")));
        cambio(u);
        PlayerPrefs.SetString("Usuario", JsonMapper.ToJson(u));
    }

    /// <summary>Starts the server stand-in on a free local port, then the game.</summary>
    protected void Empezar()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        servidor = Servidor.Crear("http://127.0.0.1:" + puerto, estadoServidor);
        servidor.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("SOPA_SERVIDOR", "http://127.0.0.1:" + puerto);
        Inicio.Preparar();
    }
    protected void Orden(string o) => Inicio.Orden(o);
    protected string Pantalla() => global::Pantalla.Mostrar();
    protected static T Script<T>(string objeto) => GameObject.Find(objeto).GetComponent<T>();
    protected Usuario UsuarioGuardado => JsonMapper.ToObject<Usuario>(PlayerPrefs.GetString("Usuario", ""));
    protected Configuracion Config => ConfigManager.CargarConfig();
    protected MenuPrincipalManager Menu => Script<MenuPrincipalManager>("MenuPrincipal");

    public void Dispose()
    {
        servidor?.StopAsync().GetAwaiter().GetResult();
        var fallo = salida.FirstOrDefault(l => l.StartsWith("[exception]"));
        Assert.True(fallo == null, fallo?.Replace("\n", " | "));
        try { Directory.Delete(datos, true); } catch (IOException) { }
    }
}
