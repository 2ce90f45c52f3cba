/*
 * Dresses a live stickman from a prefab with the same hierarchy. UpdateStickmanArmor uses
 * GetGameObjectPath to turn each prefab node into a path from the prefab root, which
 * Transform.Find resolves on the stickman. Through those paths it applies the prefab's colors and
 * clones its armor pieces under the matching parents. It then scales max health, copies the sounds
 * and copies the skill settings. ClearStickmanArmor removes the cloned pieces, so calling it
 * before a new update keeps pieces from piling up.
 */
using UnityEngine;

public class StickmanArmorUpdate : MonoBehaviour
{
    public StickmanArcherCharacter armors;

    void Start()
    {

    }

    public static void UpdateStickmanArmor(StickmanArcherCharacter prefab, StickmanArcherCharacter stickman, float healthScale)
    {
        StickmanColorChange[] stickmanColorChanges = prefab.GetComponentsInChildren<StickmanColorChange>(true);

        foreach (var colorChange in stickmanColorChanges)
        {
            colorChange.ApplyColor(stickman.transform.Find(GetGameObjectPath(colorChange.transform, prefab.transform)));
        }

        ArmorUpdateRegister[] armorRegister = prefab.GetComponentsInChildren<ArmorUpdateRegister>(true);
        foreach (var armorPiece in armorRegister)
        {
            // A copy is placed under the stickman node with the same path as the piece's parent;
            // worldPositionStays false keeps its local pose. The name is reset so "(Clone)"
            // doesn't break later path lookups.
            Transform t = Instantiate<Transform>(armorPiece.transform, stickman.transform.Find(GetGameObjectPath(armorPiece.transform.parent, prefab.transform)), false);
            t.transform.name = armorPiece.transform.name;
        }

        // Health is the prefab's maximum times the scale, so 100 at 1.5 gives 150.
        stickman.GetComponentInChildren<HealthController>(true).setMaximumHealth(prefab.GetComponentInChildren<HealthController>(true).maximumHealth * healthScale);
        stickman.beHitSound = prefab.beHitSound;
        stickman.dieSound = prefab.dieSound;

        StickmanSkillInformation skill = prefab.GetComponentInChildren<StickmanSkillInformation>(true);
        if (skill != null)
        {
            if (skill.SkillClip == null)
            {
                // Without a skill clip, the prefab's name is stored with "(Clone)" and surrounding
                // spaces removed, so "Archer(Clone)" is stored as "Archer".
                stickman.archer.SkillStickmanPrefab = prefab.transform.name.Replace("(Clone)", "").Trim(new char[] { ' ' });
            }
            else
            {
                stickman.archer.anim.AddClip(skill.SkillClip, stickman.archer.skillState);
            }

            stickman.archer.SkillLoadingTime = skill.SkillLoadingTime;
            stickman.archer.SkillApplyTime = skill.SkillApplyTime;
        }

    }

    public static void ClearStickmanArmor(StickmanArcherCharacter stickman)
    {
        ArmorUpdateRegister[] armorRegister = stickman.GetComponentsInChildren<ArmorUpdateRegister>(true);
        foreach (var armorPiece in armorRegister)
        {
            // Destroy takes effect at the end of the frame, so the pieces can still be found until
            // then.
            Destroy(armorPiece.gameObject);
        }
    }




    /// <summary>
    /// Path from just below parent down to _transform, for Transform.Find; an empty string is
    /// returned for parent itself, which Find resolves to the root.
    /// </summary>
    public static string GetGameObjectPath(Transform _transform, Transform parent)
    {
        // Stops below parent, or at the scene root if parent is not an ancestor. For Hand under
        // Body under the root, it gives "Body/Hand".
        if (_transform == parent)
            return "";
        string path = _transform.name;
        Transform t = _transform;
        while (t.parent != null && t.parent != parent)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }

}
