/*
 * Data holder for a user record with string properties only, filled by the JSON mapping of the
 * "Usuario" PlayerPrefs string. Personajes and Legendarios are read as one '0' or '1' per
 * character. The character display objects also reuse ClaveUnica as an owned flag and Personaje as
 * the character index.
 */
using UnityEngine;

public class Usuario
{
    public string UsuarioID {get; set;}
    public string Nick { get; set; }
    public string ClaveUnica { get; set; }
    public string Planetas { get; set; }
    public string Gemas { get; set; }
    public string Banderas { get; set; }
    public string Personajes { get; set; }
    public string Victorias { get; set; }
    public string Derrotas { get; set; }
    public string Empates { get; set; }
    public string Ligas { get; set; }
    public string Personaje { get; set; }
    public string Bandera { get; set; }
    public string Recompensa { get; set; }
    public string RecompensaLiga { get; set; }
    public string RecompensaCodigo { get; set; }
    public string Baneado { get; set; }
    public string Legendarios { get; set; }
    public string Titulo { get; set; }
    public string Hash { get; set; }
}
