/// <summary>
/// Holds a match record as strings: user ID, nick, times, character, flag, planets, winner,
/// finished and reported values, gem counts and a hash.
/// </summary>
public class Partida {

	public string UsuarioID { get; set; }
	public string Nick { get; set; }
	public string Tiempos { get; set; }
	public string Personaje { get; set; }
	public string Bandera { get; set; }
	public string Planetas { get; set; }
	public string Ganador { get; set; }
	public string Finalizada { get; set; }
	public string Reportada { get; set; }
	public string TotalGemas { get; set; }
	public string Gemas { get; set; }
	public string Hash { get; set; }
}
