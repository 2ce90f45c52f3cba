/*
 * Caches the TeleportController on its parent when it wakes; its trigger enter, stay and exit
 * handlers have empty bodies.
 */
using UnityEngine;

public class TeleStation : MonoBehaviour
{
    private TeleportController teleport;
    private void Awake()
    {
        // Assumes there is a parent, so a station at the root throws here.
        teleport = transform.parent.GetComponent<TeleportController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        
    }
}
