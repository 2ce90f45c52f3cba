using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class BoomGuideViewController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
