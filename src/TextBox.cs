/*
 * Text field that opens the touchscreen keyboard when it is released while activo. Each frame
 * while the keyboard is active, it filters the keyboard text and copies it to the EasyFontTextMesh
 * and to texto.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TextBox : MonoBehaviour
{
    private string texto = "";
    private string textoAnterior = "";
    public EasyFontTextMesh input;
    private TouchScreenKeyboard keyboard;
    public bool activo = true;
    public string caracteresPermitidos = "abcdefghijklmnñopqrstuvwxyzABCDEFGHIJKLMNÑOPQRSTUVWXYZ1234567890_!@$";
    public int tamanyoMax = 13;

    void Awake()
    {
        input = GetComponentInChildren<EasyFontTextMesh>();
    }


    private string ValidarTexto(string t)
    {
        var cara = new HashSet<char>(caracteresPermitidos.ToCharArray());
        var strBuilder = new StringBuilder();

        for (int i = 0; i < t.Length; i++)
        {
            // The limit is on the position in the input, not on the count kept: with tamanyoMax
            // 13, only characters at positions 0 to 11 can stay, so at most 12.
            if (cara.Contains(t[i]) && i < tamanyoMax - 1) strBuilder.Append(t[i]);
        }

        return strBuilder.ToString();
    }

    public void setTexto(string t)
    {
        texto = t;
        textoAnterior = t;
        input.Text = texto;
    }

    public string getTexto()
    {
        // Text of 2 characters or fewer is not accepted: "ab" returns the last value passed to
        // setTexto.
        if (texto.Length > 2)
        {
            return texto;
        }
        else
        {
            return textoAnterior;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.active)
            {
                // Writing the filtered text back to the keyboard removes the rejected characters
                // from what the user is typing.
                keyboard.text = ValidarTexto(keyboard.text);
                input.Text = keyboard.text;
                texto = keyboard.text;
            }
        }
    }

    void OnMouseDown()
    {
    }

    void OnMouseUp()
    {
        if (activo)
        {
            // The keyboard opens with the current text already in it.
            keyboard = TouchScreenKeyboard.Open(texto, TouchScreenKeyboardType.Default, false, false, false, true);
        }
    }
}
