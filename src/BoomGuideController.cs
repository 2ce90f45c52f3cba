/*
 * Runs the bomb tutorial step. It freezes the automatic stickman, deactivates the item spawners,
 * shows the guide view and spawns a bomb on the topmost canvas above the player. The bomb's
 * explosion raises onGuideCompleted and hides the view, and OnDisable restores the spawner and the
 * item spawners.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BoomGuideController : MonoBehaviour
{
    public BoomController boomPrefab;
    public Transform boomGuideView;

    private ItemSpawnController[] itemSpawns;
    AutomaticSpawnController automaticSpawner;
    public UnityEvent onGuideCompleted;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        blockAutomaticStickman();
        itemSpawns = FindObjectsOfType<ItemSpawnController>();
        foreach (var itemSpawn in itemSpawns)
        {
            itemSpawn.gameObject.SetActive(false);
        }

        boomGuideView.gameObject.SetActive(true);
        var player = FindObjectOfType<DragConsoleController>();
        // Picks the canvas with the highest sortingOrder; if several share that order,
        // LastOrDefault takes the last one after the stable sort.
        var canvas = FindObjectsOfType<Canvas>().OrderBy((_canvas) => _canvas.sortingOrder).LastOrDefault().transform;
        var boom = Instantiate(boomPrefab, canvas, false);
        boom.transform.SetAsFirstSibling();
        boom.onExplode.AddListener(() =>
        {
            onGuideCompleted.Invoke();
            boomGuideView.gameObject.SetActive(false);
        });

        // The bomb gets the player's x and z and the world y of the canvas's top edge, so it
        // starts at the top directly above the player.
        boom.transform.position = new Vector3(player.archerCharacter.transform.position.x, canvas.TransformPoint(canvas.GetComponent<RectTransform>().rect.max).y, player.archerCharacter.transform.position.z);
    }

    private void blockAutomaticStickman()
    {
        automaticSpawner = FindObjectOfType<AutomaticSpawnController>();
        automaticSpawner.setOriginPosition();
        Destroy(automaticSpawner.GetComponentInChildren<AutomaticStickmanController>());
        automaticSpawner.forGuide = true;
    }

    private void enableAutomaticStickman()
    {
        automaticSpawner.forGuide = false;
    }

    void OnDisable()
    {
        enableAutomaticStickman();

        foreach (var itemSpawn in itemSpawns)
        {
            if (itemSpawn != null)
                itemSpawn.gameObject.SetActive(true);
        }
    }
}
