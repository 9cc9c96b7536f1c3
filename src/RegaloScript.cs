/*
 * Opens a gift once on mouse release: plays the abrir_regalo sound through the scene's
 * SonidoManager and the matching Animator state, then marks it open, while MostrarEstrellas plays
 * a named particle system and emits five particles.
 */
using UnityEngine;

public class RegaloScript : MonoBehaviour
{
    private bool enabled = true;
    private GameObject estrellas;
    public bool abierto = false;

    private void OnMouseDown()
    {
        
    }

    private void OnMouseUp()
    {
        if (enabled && !abierto)
        {
            setDisabled();
            GameObject.Find("SonidoManager").GetComponent<AudioManager>().Play("abrir_regalo");
            GetComponent<Animator>().Play("abrir_regalo");
            abierto = true;
            // Since abierto stays true, this re-enable never lets the gift open again.
            Invoke("setEnabled", 3.00f);
        }
    }

    public void MostrarEstrellas()
    {
        estrellas = GameObject.Find("1 Estrellas");
        estrellas.GetComponent<ParticleSystem>().Play();
        estrellas.GetComponent<ParticleSystem>().Emit(5);
    }

    private void setEnabled()
    {
        this.enabled = true;
    }
    private void setDisabled()
    {
        this.enabled = false;
    }
}
