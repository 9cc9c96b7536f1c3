using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the game in the chosen language. The table is a TextAsset under Resources: a header
/// line, then one line per text with its columns separated by tabs, the Spanish text first (the
/// key, column Utils.IDIOMA_ESPANYOL) and the English one second (column Utils.IDIOMA_INGLES).
/// Text returns the key itself for Spanish, for a key not in the table and while nothing is
/// loaded, so callers may ask before the menu loads the table.
/// </summary>
public static class LM {

	private static Dictionary<string, string[]> tabla = null;
	private static string ficheroCargado = null;
	private static int idioma = 0;

	/// <summary>
	/// Loading the file already loaded does nothing. A missing file leaves the table empty, so
	/// every text stays in Spanish, and a later call tries again.
	/// </summary>
	public static void LoadLanguagesFile(string name)
	{
		if(tabla != null && name != null && name.Equals(ficheroCargado))
			return;

		Dictionary<string, string[]> nueva = new Dictionary<string, string[]>();
		TextAsset fichero = (name != null) ? Resources.Load(name) as TextAsset : null;

		if(fichero == null || fichero.text == null)
		{
			Debug.Log("LM: no se encuentra el fichero de idiomas " + name);
			tabla = nueva;
			ficheroCargado = null;
			return;
		}

		string[] lineas = fichero.text.Split('\n');

		// The first line is the header with the language names.
		for(int i = 1; i < lineas.Length; i++)
		{
			string linea = lineas[i].TrimEnd('\r');

			if(linea.Length == 0)
				continue;

			string[] columnas = linea.Split('\t');

			if(columnas[0].Length == 0)
				continue;

			nueva[columnas[0]] = columnas;
		}

		tabla = nueva;
		ficheroCargado = name;
	}

	public static void setIdioma(int i)
	{
		idioma = i;
	}

	public static string Text(string key)
	{
		if(key == null || idioma == Utils.IDIOMA_ESPANYOL || tabla == null)
			return key;

		string[] columnas;

		if(tabla.TryGetValue(key, out columnas) && idioma > 0 && idioma < columnas.Length && columnas[idioma].Length > 0)
			return columnas[idioma];

		return key;
	}
}
