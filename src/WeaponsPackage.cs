/*
 * Package asset that unlocks a list of weapons, matched by resource name in WeaponPref.weapons
 * without regard to case; buying calls buy(true) then setActive on each match and logs any names
 * it can't find.
 */
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "WeaponsPackage", menuName = "StickmanArcher/WeaponsPackage", order = 1)]
public class WeaponsPackage : ShopPackageInterface
{
    public int itemID;
    public string[] weapons;

    public override string Price()
    {
        return ShopItemPackagesPref.packages [itemID].Price;
    }

    public override void buyPackage()
    {
        foreach (string weapon in weapons) {
            // FirstOrDefault yields null when no weapon matches.
            WeaponPref.WeaponProperty firstWeapon = (from wp in WeaponPref.weapons
            where wp.resourceName.Equals (weapon, System.StringComparison.OrdinalIgnoreCase)
            select wp).FirstOrDefault ();
            if (firstWeapon != null) {
                firstWeapon.buy (true);
                firstWeapon.setActive ();
            } else {
                Debug.LogError ("Not found weapon " + weapon);
            }
        }
    }

    public override bool isAvailableToBuy()
    {
        // Available once some listed weapon is unowned, unless a missing name comes first: [owned
        // A, unowned B] gives true, [owned A, missing X, unowned B] gives false, and an empty list
        // gives false.
        foreach (string weapon in weapons) {
            WeaponPref.WeaponProperty firstWeapon = (from wp in WeaponPref.weapons
            where wp.resourceName.Equals (weapon, System.StringComparison.OrdinalIgnoreCase)
            select wp).FirstOrDefault ();
            if (firstWeapon != null) {
                if (!firstWeapon.isTakeOwn ()) {
                    return true;
                }
            } else {
                return false;
            }
        }
        return false;
    }

    public override ShopItemPackagesPref.ItemPackageInfo globalInfo ()
    {
        return ShopItemPackagesPref.packages [itemID];
    }


}
