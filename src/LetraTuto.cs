/*
 * At start, paints a tutorial letter's first material and its sprite in the word search's default
 * colour, skipping either one already in that colour.
 */
using UnityEngine;

public class LetraTuto : MonoBehaviour {

	void Start () {
        pintarDefecto(this.GetComponent<Renderer>().materials[0]);
        pintarDefecto(this.GetComponent<SpriteRenderer>());
	}

	void Update () {
	
	}

    private void pintarDefecto(Material s)
    {
        if (s.color == Crossword.Instance.defaultColor)
            return;

        s.color = Crossword.Instance.defaultColor;
    }

    private void pintarDefecto(SpriteRenderer s)
    {
        if (s.color == Crossword.Instance.defaultColor)
            return;

        s.color = Crossword.Instance.defaultColor;
    }
}
