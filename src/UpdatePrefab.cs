using UnityEngine;

/// <summary>
/// Marks a placeholder child whose prefab ActualizationChildPrefabs places under it.
/// </summary>
public class UpdatePrefab : MonoBehaviour
{
    public Transform prefab;

    public Transform getPrefab()
    {
        return prefab;
    }
}
