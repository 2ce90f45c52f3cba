/*
 * An achievement whose target weapon is an index stored in PlayerPrefs. Its description names that
 * weapon from WeaponPref.weapons along with maximumValue. Resetting picks a random owned weapon,
 * but switches to the cheapest unowned weapon on a coin flip when one exists, then stores the
 * chosen weapon's index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UseWeaponKillEnemyArchievement", menuName = "StickmanArcher/Achievement_UseWeaponKillEnemyArchievement", order = 1)]
public class UseWeaponKillEnemyArchievement : ArchievementInterface {

    /// <summary>
    /// Not serialized into the asset; the fixed key means every asset of this type shares one
    /// stored weapon.
    /// </summary>
    [System.NonSerialized]
    public GameIntegerPreference weaponID = new GameIntegerPreference("Achievement_WeaponID", 0);

    public override string description()
    {
        WeaponPref.WeaponProperty weapon = WeaponPref.weapons[weaponID.getValue()];
        return string.Format(GameLanguage.getText("AchievementUseWeaponKillEnemy"), weapon.name, maximumValue);
    }

    public override void resetArchievement()
    {
        WeaponPref.WeaponProperty[] ownedWeapons = WeaponPref.weapons.Where(wp => wp.isTakeOwn()).ToArray();

        WeaponPref.WeaponProperty newWeapon = ownedWeapons[Random.Range(0, ownedWeapons.Length)];
        WeaponPref.WeaponProperty[] unownedWeapons = WeaponPref.weapons.Where(wp => !wp.isTakeOwn()).ToArray();
        // Random.Range(0, 2) returns 0 or 1, so the switch happens about half the time.
        if (unownedWeapons.Length > 0 && Random.Range(0, 2) == 0)
        {
            newWeapon = unownedWeapons.OrderBy(wp => wp.price).FirstOrDefault();
        }
        int id = WeaponPref.weapons.ToList().IndexOf(newWeapon);
        weaponID.setValue(id);
    }
}
