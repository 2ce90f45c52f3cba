using UnityEngine;

/// <summary>
/// Each child of this object becomes a station; the TeleStation component is added at run time.
/// </summary>
public class TeleportController : MonoBehaviour
{
    private TeleStation[] stations;
    // Start is called before the first frame update
    void Start()
    {
        stations = new TeleStation[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            stations[i] = transform.GetChild(i).gameObject.AddComponent<TeleStation>();
        }
    }
}
