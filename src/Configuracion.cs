/*
 * Settings and game state that ConfigManager saves as JSON: sound and music toggles, energy and
 * its timestamps, language, league state, ranking and video times, ten Aux slots and the selector
 * position.
 */
using System;

public class Configuracion {

	public bool Sonido {get; set;}
	public bool Musica {get; set;}
	public int  Energia {get; set;}
	public int  Idioma {get; set;}
	public DateTime HoraEnergia {get; set;}
	public DateTime HoraNextEnergia {get; set;}
	public DateTime HoraIntervalo {get; set;}

	/// <summary>
	/// The league and server dates are kept as strings, not DateTime.
	/// </summary>
	public string FechaFinLiga {get; set;}
	public string FechaInicioLiga {get; set;}
	public string EstadoLiga {get; set;}
	public string FechaServidor {get; set;}

	public string Aux1 {get; set;}
	public string Aux2 {get; set;}
	public string Aux3 {get; set;}
	public string Aux4 {get; set;}
	public int Aux5 {get; set;}
	public int Aux6 {get; set;}
	public bool Aux7 {get; set;}
	public bool Aux8 {get; set;}
	public DateTime Aux9 {get; set;}
	public DateTime Aux10 {get; set;}

	public DateTime HoraUltimoVideo {get; set;}
	public DateTime HoraRanking {get; set;}
	public string UltimoRanking {get; set;}
	public string selectorPosition {get; set;}

}
