using UnityEngine;
using UnityEngine.UI;

public class VideoRewardItemContentController : MonoBehaviour
{
    public Text number;

    public Image icon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Shows the count as text next to the item sprite.
    /// </summary>
    public void setValue(int number, Sprite sprite)
    {
        this.number.text = number+"";
        this.icon.sprite = sprite;
    }
}
