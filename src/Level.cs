/*
 * Handles menu buttons: loads scene 1, quits the application, and shows or hides the tutorial
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public RawImage tutorImage;

    public void NextScene()
    {
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each call flips visibility: shown becomes hidden, hidden becomes shown.
    /// </summary>
    public void TutorialOpen()
    {
        if (tutorImage.gameObject.active)
        {
            tutorImage.gameObject.SetActive(false);
            return;
        }
        tutorImage.gameObject.SetActive(true);
    }

    public void TutorialClose()
    {
        tutorImage.gameObject.SetActive(false);
    }
}
