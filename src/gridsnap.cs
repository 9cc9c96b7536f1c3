using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Drag and snap of the character carousel. It sits on SelectorPersonaje's object and moves that
/// object along x: slot i (the child Buttons not named imgPowerup, in child order) is centred at
/// selector.getPosicionX(i), SEPARACION apart. On release the carousel snaps to the nearest slot,
/// and a change of the centred slot goes to selector.seleccionado.
/// </summary>
public class gridsnap : MonoBehaviour
{
	// Off while the menu tutorial runs (UIMenuManager.activar/desactivarScrollSelector).
	public bool scrollActivo = true;

	SelectorPersonaje selector;
	// No dragging until the saved character has been placed (Mostrar).
	bool visible = false;
	bool arrastrando = false;
	float xRatonInicio;
	float xInicio;
	int slotActual = -1;

	void Awake ()
	{
		selector = GetComponent<SelectorPersonaje> ();
	}

	List<Transform> Slots ()
	{
		List<Transform> slots = new List<Transform> ();
		foreach (Button btn in this.transform.GetComponentsInChildren<Button>()) {
			if (!btn.gameObject.name.Equals ("imgPowerup")) {
				slots.Add (btn.transform);
			}
		}
		return slots;
	}

	/// <summary>
	/// Places the carousel at x (a slot position) and selects the slot found there.
	/// </summary>
	public void setPosicion (Vector3 pos)
	{
		transform.localPosition = new Vector3 (pos.x, transform.localPosition.y, transform.localPosition.z);
		Centrar (SlotMasCercano (pos.x));
	}

	public void Mostrar ()
	{
		visible = true;
	}

	public bool Visible ()
	{
		return visible;
	}

	/// <summary>
	/// The collider over the carousel takes the press.
	/// </summary>
	void OnMouseDown ()
	{
		if (!scrollActivo || !visible) {
			return;
		}
		arrastrando = true;
		xRatonInicio = Input.mousePosition.x;
		xInicio = transform.localPosition.x;
		selector.menu.OcultarFlechasSelector ();
	}

	void Update ()
	{
		if (!arrastrando) {
			return;
		}
		Mover ();
		if (Input.GetMouseButtonUp (0) || !Input.GetMouseButton (0)) {
			Soltar ();
		}
	}

	void OnMouseUp ()
	{
		if (arrastrando) {
			Soltar ();
		}
	}

	/// <summary>
	/// Follows the pointer, kept between the last slot and the first.
	/// </summary>
	void Mover ()
	{
		float x = xInicio + (Input.mousePosition.x - xRatonInicio);
		x = Mathf.Clamp (x, selector.getPosicionX (Slots ().Count - 1), selector.getPosicionX (0));
		transform.localPosition = new Vector3 (x, transform.localPosition.y, transform.localPosition.z);
	}

	void Soltar ()
	{
		arrastrando = false;
		Mover ();
		int i = SlotMasCercano (transform.localPosition.x);
		transform.localPosition = new Vector3 (selector.getPosicionX (i), transform.localPosition.y, transform.localPosition.z);
		selector.menu.MostrarFlechasSelector ();
		Centrar (i);
	}

	/// <summary>
	/// Slot positions fall by SEPARACION from slot 0's, so the nearest index is the rounded
	/// distance from it.
	/// </summary>
	int SlotMasCercano (float x)
	{
		int i = Mathf.RoundToInt ((selector.getPosicionX (0) - x) / selector.SEPARACION);
		return Mathf.Clamp (i, 0, Slots ().Count - 1);
	}

	void Centrar (int i)
	{
		if (i != slotActual) {
			slotActual = i;
			selector.seleccionado (Slots () [i], transform.localPosition);
		}
	}
}
