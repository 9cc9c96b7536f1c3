/*
 * Holds version, message, action and hash strings as a plain record.
 */
using System;

public class InfoInicial {

	public string Version { get; set; }
	public string Mensaje { get; set; }
	public string Accion { get; set; }
	public string Hash { get; set; }
}
