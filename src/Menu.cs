/*
 * Main menu that, on Play, steps through seven comic images and then loads Level1. OnPlay
 * schedules every step up front with Invoke, 1.5 s apart from 0.01 s to 9 s. Each step hides the
 * previous image and shows the next, so the seventh stays visible until Level1 loads at 10.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject comicImage1;
    public GameObject comicImage2;
    public GameObject comicImage3;
    public GameObject comicImage4;
    public GameObject comicImage5;
    public GameObject comicImage6;
    public GameObject comicImage7;

    public void OnPlay()
    {
        
        // Pressing Play again before the sequence ends schedules a second full set of the same
        // calls.
        Invoke("ComicImage1", 0.01f);
        Invoke("ComicImage2", 1.5f);
        Invoke("ComicImage3", 3f);
        Invoke("ComicImage4", 4.5f);
        Invoke("ComicImage5", 6f);
        Invoke("ComicImage6", 7.5f);
        Invoke("ComicImage7", 9f);
        Invoke("LoadLevel1", 10.5f);
    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void ComicImage1()
    {
        comicImage1.SetActive(true);

    }
    public void ComicImage2()
    {
        comicImage1.SetActive(false);
        comicImage2.SetActive(true);
    }
    public void ComicImage3()
    {
        comicImage2.SetActive(false);
        comicImage3.SetActive(true);
    }
    public void ComicImage4()
    {
        comicImage3.SetActive(false);
        comicImage4.SetActive(true);
    }

    public void ComicImage5()
    {
        comicImage4.SetActive(false);
        comicImage5.SetActive(true);
    }

    public void ComicImage6()
    {
        comicImage5.SetActive(false);
        comicImage6.SetActive(true);

    }

    public void ComicImage7()
    {
        comicImage6.SetActive(false);
        comicImage7.SetActive(true);

    }

    public void LoadLevel1()
    {
        SceneManager.LoadScene("Level1");
    }
}
