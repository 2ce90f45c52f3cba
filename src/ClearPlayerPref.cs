/*
 * Deletes every saved PlayerPrefs value, reloads the active scene by build index in single mode,
 * then asks the application to quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClearPlayerPref : MonoBehaviour
{
    public void clearPlayerPref()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
        Application.Quit();
    }
}
