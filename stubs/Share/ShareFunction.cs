// Stand-in for the game's share service: opens and shares nothing; logs what it would open or share.
using UnityEngine;

public static class ShareFunction
{
    public static void Rate() { Debug.Log("Share: would open this game's store page to rate it"); }

    public static void MoreGame() { Debug.Log("Share: would open the store page of the maker's other games"); }

    public static void ShareImage() { Debug.Log("Share: would share a screenshot of the screen"); }

    public static void ShareLink() { Debug.Log("Share: would share the link to this game's store page"); }
}
