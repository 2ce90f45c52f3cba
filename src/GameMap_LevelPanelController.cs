using UnityEngine;


/// <summary>
/// Packages reach the carousel controller through this component with GetComponentInParent.
/// </summary>
public class GameMap_LevelPanelController : MonoBehaviour
{
    public ScrollRectButtonController ButtonController;
    // Use this for initialization
    void Start()
    {

    }
}
