// Stand-in for the game's server, not the real one: a small program on 127.0.0.1 that answers the
// client's PHP script names (getpartida.php, reportpartida.php, ...) from a small state seeded from
// datos.json (the sample player, a few other players, recorded rival matches, an ended league and the running one).
using System.Net;
using Microsoft.Extensions.Logging;
using ServidorJuego;

public static class Servidor
{
    public const string URL_POR_DEFECTO = "http://127.0.0.1:8080";

    /// <summary>
    /// Builds the server on the given URL with the state read from rutaDatos (datos.json next to
    /// the program when null). Start it with app.StartAsync() and stop it with app.StopAsync().
    /// </summary>
    public static WebApplication Crear(string url, string rutaDatos = null)
    {
        return Construir(new string[0], url ?? URL_POR_DEFECTO, rutaDatos);
    }

    /// <summary>dotnet run --project stubs/Servidor [-- --urls http://127.0.0.1:PORT]</summary>
    public static void Main(string[] args)
    {
        Construir(args, null, null).Run();
    }

    static WebApplication Construir(string[] args, string url, string rutaDatos)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (url == null) builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information); // "Now listening on"
        if (url != null) builder.WebHost.UseUrls(url);
        else if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls(URL_POR_DEFECTO);

        var juego = new Juego(rutaDatos ?? Path.Combine(AppContext.BaseDirectory, "datos.json"));
        var app = builder.Build();

        // Requests come through a proxy setting in absolute form (Host: gamehost.example); only the
        // last path segment counts, so /apps/sopaletras/ and /apps/sopaletras/test/ both work.
        app.Run(async ctx =>
        {
            string script = ctx.Request.Path.Value.Split('/').Last();
            string cuerpo = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            string respuesta = juego.Atender(script, CampoDatos(cuerpo));
            if (respuesta == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = "text/html; charset=UTF-8";
            await ctx.Response.WriteAsync(respuesta);
        });
        return app;
    }

    /// <summary>
    /// The field "datos" is EscapeURL(EscapeURL(json)) sent as a form: form-decode, then decode once
    /// more with '+' as a space (as PHP's urldecode does).
    /// </summary>
    static string CampoDatos(string cuerpo)
    {
        foreach (string parte in cuerpo.Split('&'))
        {
            if (parte.StartsWith("datos="))
            {
                return WebUtility.UrlDecode(WebUtility.UrlDecode(parte.Substring(6)));
            }
        }
        return null;
    }
}
