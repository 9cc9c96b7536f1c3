// Stand-in for the native share sheet plugin (SocialSharing). Not the vendor's code: written from
// the game's calls. There is no share sheet: the image is written to a PNG file in
// Application.persistentDataPath, a line is logged, and imagenGenerada is set.
using System;
using System.IO;
using UnityEngine;

[ComponenteDePlugin]
public class SocialSharing : MonoBehaviour
{
    /// <summary>True once the shared image has been written.</summary>
    public bool imagenGenerada;

    public void ShareTexture2D(string mensaje, Texture2D textura)
    {
        imagenGenerada = false;
        Guardar(textura.EncodeToPNG(), mensaje);
    }

    /// <summary>Takes a screen-sized picture (there is no renderer: a blank one) and shares it.</summary>
    public void ShareScreenshot(string mensaje)
    {
        imagenGenerada = false;
        var captura = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24);
        captura.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        captura.Apply();
        Guardar(captura.EncodeToPNG(), mensaje);
    }

    void Guardar(byte[] png, string mensaje)
    {
        var fichero = Path.Combine(Application.persistentDataPath, "compartido-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".png");
        File.WriteAllBytes(fichero, png);
        Debug.Salida("[compartir] " + fichero + (string.IsNullOrEmpty(mensaje) ? "" : " \"" + mensaje + "\""));
        imagenGenerada = true;
    }
}
