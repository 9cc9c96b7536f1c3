/// <summary>
/// Plain data holders for ranking rows: RegistroRanking for a league entry and
/// RegistroRankingGeneral for the overall ranking. Every field, including counts, positions and
/// dates, is a string, so callers parse numbers themselves.
/// </summary>
public class RegistroRanking  {
	public string Nick {get; set;}
	public string LigaID {get; set;}
	public string UsuarioID {get; set;}
	public string Victorias {get; set;}
	public string Derrotas {get; set;}
	public string Palabras {get; set;}
	public string Estado {get; set;}
	public string Bandera {get; set;}
	public string FechaInicioLiga {get; set;}
	public string FechaFinLiga {get; set;}
	public string Fs {get; set;}
	public string Hash {get; set;}
}

public class RegistroRankingGeneral  {
	public string Posicion {get; set;}
	public string Nick {get; set;}
	public string UsuarioID {get; set;}
	public string Puntos {get; set;}
	public string Personaje {get; set;}
	public string Bandera {get; set;}
}
