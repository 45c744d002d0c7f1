/*
 * Door trigger that plays the open-door clip when the player already has the notebook and the
 * closed-door clip otherwise. The check runs for any collider that enters.
 */
using UnityEngine;

public class puertaAbierta : MonoBehaviour
{
    public AudioClip PuertaAbierta;
    public AudioClip PuertaCerrada;
    public GameObject player;
    public AudioSource audioA;
    public GameObject puertaabierta;
    public GameObject puertacerrada;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (player.GetComponent<CharacterAction>().libreta == false)
        {
            audioA.PlayOneShot(PuertaCerrada);
        }
        if (player.GetComponent<CharacterAction>().libreta == true)
        {
            audioA.PlayOneShot(PuertaAbierta);
        }
    }
}
