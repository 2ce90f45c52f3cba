/*
 * At start, points the first skill meter found at this character, if any meter exists.
 */
using UnityEngine;

public class StickmanSkillViewRegister : MonoBehaviour
{
    public StickmanArcherCharacter Archer;

    private void Start()
    {
        var View = FindObjectOfType<StickmanSkillViewController>();
        if (View != null)
        {
            View.SetArcher(Archer);
        }
    }
}
