/*
 * Victory screen buttons: quit the application, or start over by loading Level1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuVictoria : MonoBehaviour
{
    public void OnExit()
    {
        Debug.Log("sali");
        Application.Quit();
    }

    public void OnPlayAgain()
    {
        SceneManager.LoadScene("Level1"); 
    }
}
