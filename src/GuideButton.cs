/*
 * Clears the guide flags, selects weapon 0 and reloads the playing scene for the tutorial.
 */
using UnityEngine;

public class GuideButton : MonoBehaviour
{
    public void startGuide()
    {
        GuidePref.resetGuide();
        WeaponPref.weapons[0].setActive();
        GamePref.setLeftHand(true);
        GameSceneManager.playingScene();
    }
}
