using UnityEngine;

public class TrailRendererRandomImage : MonoBehaviour
{
    public TrailRenderer[] Trails;
    public Gradient[] colors;

    // Start is called before the first frame update
    void Start()
    {
        // One gradient is picked at random and shared by every trail; colors must not be empty.
        Gradient gradient = colors[Random.Range(0, colors.Length)];
        foreach (TrailRenderer Trail in Trails)
        {
            Trail.colorGradient = gradient;
        }
    }
}
