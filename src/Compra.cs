/// <summary>
/// Holds a purchase's user, cost, concept, quantity, article, number and hash, all as strings.
/// </summary>
public class Compra {

	public string UsuarioID { get; set; }
	public string Coste { get; set; }
	public string Concepto { get; set; }
	public string Cantidad { get; set; }
	public string Articulo { get; set; }
	public string Numero { get; set; }
	public string Hash { get; set; }
}
