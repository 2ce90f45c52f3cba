/*
 * Startup screen that applies audio settings on wake and opens the start menu.
 */
using UnityEngine;

public class HelloScreenController : MonoBehaviour
{
    void Awake(){
        BackgroundAudioController.Init();
        SoundButtonController.isSoundEnable();
    }
    public void StartGame(){
        GameSceneManager.startMenu();
    }
}
