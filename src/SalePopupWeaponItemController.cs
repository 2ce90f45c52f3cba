/*
 * Fills a weapon card once at Start from WeaponPref.weapons at WeaponID, writing into children
 * found by path.
 */
using UnityEngine;
using UnityEngine.UI;

public class SalePopupWeaponItemController : MonoBehaviour
{
    public int WeaponID;


	void Start ()
    {
        UpdateView ();
	}
	
    public void UpdateView()
    {
        WeaponPref.WeaponProperty pro = WeaponPref.weapons [WeaponID];

        // Child paths must exist; transform.Find returns null otherwise and the chained call
        // throws.
        transform.Find ("Name").GetComponentInChildren<Text> ().text = pro.name;
        Sprite sprite = Resources.Load ("img_" + pro.resourceName, typeof(Sprite)) as Sprite;
        transform.Find ("Image").GetComponent<Image> ().sprite = sprite;
        Transform infoTransform = transform.Find ("Info");
        // Image clamps fillAmount to 0..1, so damage only shows correctly in that range.
        infoTransform.Find ("Damage/Value/Image").GetComponent<Image> ().fillAmount = pro.damage;
        infoTransform.Find ("Delay/Value").GetComponentInChildren<Text> ().text = pro.delayDescribe;
        infoTransform.Find ("Power/Value").GetComponentInChildren<Text> ().text = pro.superDamageDescribe;
    }



}
