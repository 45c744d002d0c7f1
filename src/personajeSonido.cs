/*
 * Plays the player's sound effects as one-shots on audioPersonaje, with one method per clip.
 */
using UnityEngine;

public class personajeSonido : MonoBehaviour
{
    public AudioClip saltar;
    public AudioClip aterrizar;
    public AudioClip perder;
    public AudioClip choqueConEnfermera;
    public AudioClip recordar;
    public AudioClip paso;
    public AudioSource audioPersonaje;
    private bool firstLandingDone = false;

    public void Saltar()
    {
        audioPersonaje.PlayOneShot(saltar);
    }

    public void Aterrizar()
    {
        // The first call only sets the flag and plays nothing; every later call plays the landing
        // clip.
        if (firstLandingDone)
        {
            audioPersonaje.PlayOneShot(aterrizar);
        }
        firstLandingDone = true;
    }

    public void Perder()
    {
        audioPersonaje.PlayOneShot(perder);
    }

    public void Choque()
    {
        audioPersonaje.PlayOneShot(choqueConEnfermera);
    }

    public void Recordar()
    {
        audioPersonaje.PlayOneShot(recordar);
    }

    public void Paso()
    {
        audioPersonaje.PlayOneShot(paso);
    }
}
