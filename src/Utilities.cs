/*
 * Static helpers for saved player data and scene changes. GamePref reads and writes PlayerPrefs:
 * coins and diamonds as strings passed through EncryptString, other counts as plain integers
 * floored at zero, with a save after each write. GameSceneManager loads scenes by name, first
 * calling freeMemory to unload assets, collect garbage and reset the time scale.
 */
using UnityEngine;

public static class GamePref
{
    public static string scoreKey = "score", coinKey = "coin", diamondKey = "diamond", shieldKey="shield", healthKey="health", freezeKey="freeze";
    public static bool isTest = false;
    public static bool isBloodCount = false;
    /// <summary>
    /// Saves only a new best score and then adds to the high-score achievement; a lower or equal
    /// score changes nothing.
    /// </summary>
    public static void updateScore(int score)
    {
        if (score > getScore())
        {
            PlayerPrefs.SetInt(scoreKey, score);
            PlayerPrefs.Save();
            ArchievementList.instance.addHighScoreArchievement(1);
        }
    }

    public static int getScore()
    {
        return PlayerPrefs.GetInt(scoreKey, 0);
    }

    /// <summary>
    /// Pass a negative number to spend. The sum with the current balance goes through
    /// UniversalFunc.Max against 0L and is then stored encrypted as text.
    /// </summary>
    public static void addCoin(long number)
    {
        PlayerPrefs.SetString(coinKey, EncryptString.SimpleEncrypt(UniversalFunc.Max(0L, getCoin() + number).ToString()));
        PlayerPrefs.Save();
    }

    public static long getCoin()
    {
        // A missing key means a new player, who starts with 300 coins. The first addCoin builds on
        // that, so addCoin(-200) stores 100.
        if (!PlayerPrefs.HasKey(coinKey))
        {
            return 300;
        }
        return EncryptString.parseInteger(EncryptString.SimpleDecrypt(PlayerPrefs.GetString(coinKey)));
    }

    public static void addDiamond(int number)
    {
        // Mathf.Max floors the stored count at 0, so spending more than the balance leaves 0
        // rather than a negative value.
        PlayerPrefs.SetString(diamondKey, EncryptString.SimpleEncrypt(Mathf.Max(0, getDiamond() + number).ToString()));
        PlayerPrefs.Save();
    }

    public static int getDiamond()
    {
        if (!PlayerPrefs.HasKey(diamondKey))
        {
            return 0;
        }
        return EncryptString.parseInteger(EncryptString.SimpleDecrypt(PlayerPrefs.GetString(diamondKey)));
    }


    public static int getShield()
    {
        return PlayerPrefs.GetInt(shieldKey, 0);
    }

    public static void addShield(int number)
    {
        PlayerPrefs.SetInt(shieldKey, Mathf.Max(0, getShield() + number));
        PlayerPrefs.Save();
    }

    public static int getHealth()
    {
        return PlayerPrefs.GetInt(healthKey, 0);
    }

    public static void addHealth(int number)
    {
        PlayerPrefs.SetInt(healthKey, Mathf.Max(0, getHealth() + number));
        PlayerPrefs.Save();
    }

    public static int getFreeze()
    {
        return PlayerPrefs.GetInt(freezeKey, 0);
    }

    public static void addFreeze(int number)
    {
        PlayerPrefs.SetInt(freezeKey, Mathf.Max(0, getFreeze() + number));
        PlayerPrefs.Save();
    }

    public static string saKey = "superArrow";

    public static int getSA()
    {
        return PlayerPrefs.GetInt(saKey, 0);
    }

    public static void addSA(int number)
    {
        PlayerPrefs.SetInt(saKey, Mathf.Max(0, getSA() + number));
        PlayerPrefs.Save();

    }

    public static string handControlKey = "Hand";

    public static bool isLeftHand()
    {
        // The value 2 marks left hand and is also the default, so an unset key reads as
        // left-handed; setLeftHand writes 2 or 1.
        return PlayerPrefs.GetInt(handControlKey, 2) == 2;
    }

    public static void setLeftHand(bool leftHand)
    {
        PlayerPrefs.SetInt(handControlKey, leftHand ? 2 : 1);

        PlayerPrefs.Save();
    }

    public static GameBooleanPreference isDiamondRevive = new GameBooleanPreference("DiamondRevive", false);
}


public static class GameSceneManager
{
    public static void playingScene()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayingScene");
    }


    /// <summary>
    /// The weapon and armor IDs are handed over through static fields on TrialSceneController
    /// before loading, for the new scene to read.
    /// </summary>
    public static void trialScene(int weaponID, int armorID)
    {
        TrialSceneController.weaponID = weaponID;
        TrialSceneController.armorID = armorID;
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("WeaponTrial");
    }

    public static void startMenu()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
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

    /// <summary>
    /// Reloads the active scene by build index without calling freeMemory, so Time.timeScale keeps
    /// its current value.
    /// </summary>
    public static void resetCurrentScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }


    public static void spin()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Spin Reward");
    }



    /// <summary>
    /// Runs before each named scene load. It drops unreferenced assets, forces garbage collection,
    /// and sets Time.timeScale back to 1 so a pause or slow motion does not carry into the next
    /// scene.
    /// </summary>
    public static void freeMemory()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Time.timeScale = 1;
    }
}
