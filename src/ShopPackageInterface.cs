/*
 * Abstract ScriptableObject base for shop packages: price text, availability, purchase effect and
 * catalog entry.
 */
using UnityEngine;

public abstract class ShopPackageInterface : ScriptableObject
{
    public bool hasSale = true;

    public abstract string Price();

    public abstract bool isAvailableToBuy();

    public abstract void buyPackage();

    public abstract ShopItemPackagesPref.ItemPackageInfo globalInfo();


}
