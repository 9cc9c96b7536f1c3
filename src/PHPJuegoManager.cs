/*
 * Posts a finished game's data to a server PHP script and hands the reply back to JuegoManager,
 * keeping a count of requests in flight for the loading display. ReportarPartida raises the count
 * and starts the coroutine, which sends the form, waits, lowers the count, then passes the
 * response text, or an empty string on error, to RespuestaReportarPartida.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PHPJuegoManager : MonoBehaviour {

    public JuegoManager juego;

    private const string sKy = "YOUR_KEY_HERE";
    private const string sIV = "YOUR_IV_HERE";

    public int peticionesLanzadas = 0;

    /// <summary>
    /// Adds n, +1 on launch and -1 on completion, and shows the total, so two overlapping reports
    /// show 2 until both finish.
    /// </summary>
    private void GestionProcesos(int n)
    {
        peticionesLanzadas = peticionesLanzadas + n;
        juego.mostrarCargando(peticionesLanzadas);
    }

    private string getURL(string phpFile)
    {
        return Utils.PostDataURLAndroid().Replace("$var$", phpFile);
    }

    public void ReportarPartida(string data)
    {
        Debug.Log("REPORT: " + data);

        GestionProcesos(1);
        StartCoroutine(doReportarPartida(data));
    }

    IEnumerator doReportarPartida(string data)
    {
        string finalURL = getURL("reportpartida.php");

        WWWForm form = new WWWForm();
        form.AddField("datos", WWW.EscapeURL(data));
        Dictionary<string, string> headers = form.headers;
        byte[] rawData = form.data;

        Debug.Log("REPORTANDO PARTIDA 2: " + data);

        WWW data_post = new WWW(finalURL, rawData, headers);

        yield return data_post;

        GestionProcesos(-1);

        if (data_post.error != null)
        {
            juego.RespuestaReportarPartida("");
            Debug.Log("Error llamando al PHP: " + data_post.error);
        }
        else
        {
            Debug.Log("RESPUESTA REPORTANDO PARTIDA 2: " + data_post.text);
            juego.RespuestaReportarPartida(data_post.text);
            Debug.Log("PHP Retorno: " + data_post.text);
        }
    }
}
