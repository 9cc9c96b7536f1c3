using UnityEngine;
using System.Collections;

public class PopupBanderasController : MonoBehaviour {

	public int pagina = 0;
	public int totalItems = 200;
	int indiceBandera;
	MenuPrincipalManager menu;
	ArrayList itemsSB = null;

	void Start () {
		Inicializar ();
	}

	void Awake(){
	}

	/// <summary>
	/// Each child is a slot whose first child holds a SelectorBanderasScript. Slots are filled in
	/// hierarchy order.
	/// </summary>
	public void Inicializar(){

		indiceBandera = 0;

		menu = GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipalManager>();

		itemsSB = new ArrayList();

		for(int i=0;i<this.transform.childCount;i++){
			itemsSB.Add(this.transform.GetChild(i).GetChild(0).GetComponent<SelectorBanderasScript>());
		}

	}


	/// <summary>
	/// Banderas holds one character per flag: '0' locked, '1' unlocked, '2' hidden. Only '0' and
	/// '1' are paged, 20 per page.
	/// </summary>
	public void CargarPagina(int p){

		char[] banderitas = menu.usr.Banderas.ToCharArray();


		int totalVisibles = 0;//ignoro las banderas no desbloqueadas

		for(int i = 0; i< banderitas.Length ; i++){
			if(banderitas[i] == '0' || banderitas[i] == '1'){
				totalVisibles++;
			}
		}

		// Rounded up, so 45 shown flags give 3 pages, the last one partial, and fewer than 20 give 1.
		int totalPaginas = (totalVisibles + 19) / 20;

		//valido si se quiere cambiar de pagina antes de 0, o despues de la ultima por slide
		if(p > totalPaginas - 1 || p < 0)
		{
			return;
		}

		// pagina is set only after the bounds check, so Next or Prev at either end leaves the page
		// unchanged.
		pagina = p;

		GameObject.Find("HistoriaBanderas").GetComponent<EasyFontTextMesh>().Text = (pagina+1)+"/"+totalPaginas;

		// Starting at -1 gives the first shown flag position 0. Page p takes positions 20p to
		// 20p+19.
		int posicionVisible = -1;
		indiceBandera = 0;//voy recorriendo el array de estado para poder ir desbloqueando o no banderas
		int indiceBanderaElegida = 0;//para ir poniendo de 0 a 19 las banderas seleccionables 
		for(int i = 0;i<banderitas.Length;i++)
		{
			if(banderitas[i]!='2'){
				posicionVisible++;
			}
			// indiceBandera always equals i, so a slot's sprite and number come from the flag's
			// place in the full string, hidden ones counted. For example, "201" puts flags 1 and 2
			// in slots 0 and 1.
			if(posicionVisible>=(20*p) && (posicionVisible<(20*(p+1))) && banderitas[i]!='2'){
				((SelectorBanderasScript)itemsSB[indiceBanderaElegida]).SetImagenBandera(indiceBandera);
				((SelectorBanderasScript)itemsSB[indiceBanderaElegida]).numBandera = indiceBandera;
				((SelectorBanderasScript)itemsSB[indiceBanderaElegida]).setEstadoBandera(System.Convert.ToInt32  (banderitas[indiceBandera].ToString()));
				indiceBanderaElegida++;
				if(indiceBanderaElegida==20){//dejo cargar solo las 20 primeras
					break;
				}
			}
			indiceBandera++;
		}

	}



	public void NextPagina(){

		CargarPagina (pagina + 1);

	}

	public void PrevPagina(){
			
		CargarPagina (pagina - 1);

	}

}
