/*
 * Handles the player's trigger contacts with the notebook and the locked door, showing timed
 * panels and moving to the next scene. Picking up an object tagged Libreta sets libreta, hides the
 * pickup and shows panelLibreta from 0.5 s to 2 s. Touching PuertaCerrada while holding it swaps
 * the door objects after 1 s and loads the next level 1.5 s after that. Without it, panelNoLibreta
 * appears for 1.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterAction : MonoBehaviour
{
    public GameObject panelLibreta;
    public GameObject panelNoLibreta;
    public GameObject puertacerrada;
    public GameObject puertaabierta;
    /// <summary>
    /// GameManager and puertaAbierta read this flag. Nothing here sets it back to false, so it
    /// stays set until the scene loads again.
    /// </summary>
    public bool libreta = false;
    private Scene m_Scene;
    public void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.CompareTag("Libreta"))
        {
            libreta = true;
            obj.gameObject.SetActive(false);
            GetComponent<personajeSonido>().Recordar();
            Invoke("PrimeraFoto", .5f);
            Invoke("PrimeraFotoOut", 2f);
        }

        if (obj.gameObject.CompareTag("PuertaCerrada") && libreta)
        {
            Invoke("AbrirPuerta", 1f);
        }
        else if (obj.gameObject.CompareTag("PuertaCerrada") && libreta == false)
        {
            panelNoLibreta.SetActive(true);
            Invoke("RemoveNoLibreta", 1.5f);
        }
    }

    public void OnTriggerExit2D(Collider2D obj)
    {
        if (obj.gameObject.CompareTag("PuertaCerrada") && libreta == false)
        {
        }
    }
    public void RemoveNoLibreta()
    {
        panelNoLibreta.SetActive(false);
    }

    public void AbrirPuerta()
    {
        puertacerrada.SetActive(false);
        puertaabierta.SetActive(true);
        Invoke("NextLevel", 1.5f);
    }

    public void NextLevel()
    {
        m_Scene = SceneManager.GetActiveScene();
        // Scenes other than Level1 to Level3 load nothing, so the chain ends at Victory.
        if (m_Scene.name == "Level1")
        {
            SceneManager.LoadScene("Level2");
        }
        else if (m_Scene.name == "Level2")
        {
            SceneManager.LoadScene("Level3");
        }
        else if (m_Scene.name == "Level3")
        {
            SceneManager.LoadScene("Victory");
        }
    }

    public void PrimeraFoto()
    {
        panelLibreta.SetActive(true);
    }

    public void PrimeraFotoOut()
    {
        panelLibreta.SetActive(false);
    }
}
