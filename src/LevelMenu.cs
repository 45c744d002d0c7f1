/*
 * In-level panel that Escape toggles open and shut. Its handlers close the panel, quit the
 * application, or refill the level timer through the GameManager on controller.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour
{
    public GameObject panel;
    public GameObject controller;

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !panel.activeSelf)
        {
            panel.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && panel.activeSelf)
        {
            panel.SetActive(false);
        }
    }
    public void OnContinue()
    {
        panel.SetActive(false);
    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void OnDonate()
    {
        //rellenar tiempo.
        Debug.Log("Donate te da más tiempo!");
        controller.GetComponent<GameManager>().recuperarTiempo();
    }
}
