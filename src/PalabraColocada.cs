/*
 * Holds one placed word, its letters and a found flag that starts false; ecualsAndInverse matches
 * a guess read forwards or reversed, building the reverse character by character, so "ABC" also
 * matches "CBA".
 */
using UnityEngine;

public class PalabraColocada {
    public string palabra;
    public string letras;
    public bool encontrada;

    public PalabraColocada(string _palabra, string _letras)
    {
        palabra = _palabra;
        letras = _letras;
        encontrada = false;
    }

    public bool ecualsAndInverse(string p)
    {
        if (palabra.Equals(p) || palabra.Equals(Inverse(p)))
        {
            return true;
        }

        return false;
    }

    private string Inverse(string word)
    {
        string result = "";
        char[] array = word.ToCharArray();

        for (int i = array.Length - 1; i >= 0; i--)
        {
            result += array[i].ToString();
        }

        return result;
    }
}
