/// <summary>
/// String fields for an in-app purchase record, including transaction ID and hash.
/// </summary>
public class CompraIAP {

	public string UsuarioID { get; set; }
	public string ClaveUnica { get; set; }
	public string Articulo { get; set; }
	public string TransactionID { get; set; }
	public string Hash { get; set; }
}
