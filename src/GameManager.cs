/*
 * Runs the per-level countdown shown on a slider and ends the level when it reaches zero. The
 * timer is refilled to timerMax once, on the first frame the player's CharacterAction reports the
 * notebook. recuperarTiempo can refill it again later. At zero it shows panelGameOver and reloads
 * the current level one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    
    public GameObject player;
    public GameObject panelGameOver;
    public Slider slider;
    public float timeRemaining;
    public float timerMax;
    private Scene m_Scene;
    public bool gameOver = false;
    public bool restore = true;

    private float CalculateSlider()
    {
        // This is the fraction of time left for the slider; for example, 15 of 60 seconds left
        // gives 0.25.
        return timeRemaining / timerMax;
    }

    void Update()
    {
        // Pressing Y goes straight to the Victory scene.
        if (Input.GetKeyDown("y"))
        {
            SceneManager.LoadScene("Victory");
        }

        if (player.GetComponent<CharacterAction>().libreta)
        {
            if (restore == true) {
                timeRemaining = timerMax;
                restore = false;
            }
        }

        slider.value = CalculateSlider();
        if (timeRemaining <= 0f)
        {
            timeRemaining = 0f;
            if (!gameOver)
            {
                gameOver = true;
                Invoke("GameOver", 1f);
                panelGameOver.SetActive(true);
            }

        }
        else if (timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
    }

    public void recuperarTiempo()
    {
        timeRemaining = timerMax;
    }

    public void GameOver()
    {
        m_Scene = SceneManager.GetActiveScene();
        if (m_Scene.name == "Level1")
        {
            SceneManager.LoadScene("Level1");
        }
        else if (m_Scene.name == "Level2")
        {
            SceneManager.LoadScene("Level2");
        }
        else if (m_Scene.name == "Level3")
        {
            SceneManager.LoadScene("Level3");
        }
    }
}
