/*
 * Static helpers that load the game's scenes by name. Before each named load, freeMemory unloads
 * unused assets, forces a garbage collection and resets timeScale to 1, so a scene left while
 * paused does not open paused. resetCurrentScene reloads the active scene by build index without
 * this step.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SceneManager
{
    public static void playingScene()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayingScene");
    }

    public static void trialScene(int weaponID, int armorID)
    {
        // Set before loading because statics outlive the scene change, so the trial scene can read
        // them.
        TrialSceneController.weaponID = weaponID;
        TrialSceneController.armorID = armorID;
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("WeaponTrial");
    }

    public static void startMenu()
    {
        freeMemory ();
        UnityEngine.SceneManagement.SceneManager.LoadScene ("StartScene");
    }

    public static void twoPlayer()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("TwoPlayer");
    }
    public static void LevelPlaying()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelPlaying");
    }
    public static void onlinePlay()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("OnlinePlay");
    }
    public static void resetCurrentScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public static void spin()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Spin Reward");
    }

    public static void freeMemory()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Time.timeScale = 1.0f;
    }
}
