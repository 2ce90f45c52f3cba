/*
 * On Start, instantiates each listed prefab under an inactive holder, removes its scripts, stops
 * its audio and activates all of its children. It then moves the copy under this object at
 * (1000000, 1000000, 0). Two frames later, this object is destroyed along with the copies.
 */
using UnityEngine;

public class PrefabFirstStart : MonoBehaviour
{
    public Transform[] Prefabs;
    private void Start()
    {
        GameObject parent = new GameObject();
        // The holder is inactive so the copies' Awake and OnEnable don't run before their scripts
        // are removed.
        parent.SetActive(false);
        parent.transform.SetParent(transform);
        foreach (Transform t in Prefabs)
        {
            Transform instance = Instantiate(t, parent.transform, false);
            foreach (MonoBehaviour script in instance.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // DestroyImmediate removes the scripts at once, before the copy is moved under the
                // active object.
                DestroyImmediate(script);
            }
            foreach (AudioSource source in instance.GetComponentsInChildren<AudioSource>(true))
            {
                source.playOnAwake = false;
                source.Stop();
            }
            foreach (Transform child in instance.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.SetActive(true);
            }
            instance.transform.SetParent(transform);
            instance.transform.position = new Vector3(1000000.0f, 1000000.0f, 0.0f);
        }

        StartCoroutine(UniGOFunc.JumpFrame(() => { Destroy(gameObject); }, 2));
    }
}
