/*
 * Draws a two-point beam between LazerStart and LazerEnd every frame, turns both ends to face each
 * other and scrolls the line's texture.
 */
using UnityEngine;

public class LazerController : MonoBehaviour {
    public Transform LazerStart;
    public Transform LazerEnd;
    public LineRenderer LazerLine;
    public float beamEndOffset = 1f;
    public float textureScrollSpeed = 8f;
    public float textureLengthScale = 3f;
    void Start() {
        UpdateLine();
    }

    void Update() {
        UpdateLine();
    }
    private void UpdateLine() {

        Vector3 start = LazerStart.transform.position;
        Vector3 end =  LazerEnd.transform.position;

        LazerLine.positionCount = 2;
        LazerLine.SetPosition(0, start);
        LazerLine.SetPosition(1, end);
        LazerStart.transform.LookAt(LazerEnd.transform.position);
        LazerEnd.transform.LookAt(LazerStart.transform.position);
        float distance = Vector3.Distance(start, end);
        // Tiles the texture once per textureLengthScale units, e.g. a 6-unit beam with scale 3
        // repeats it twice. Because sharedMaterial is used, every renderer using this material is
        // affected.
        LazerLine.sharedMaterial.mainTextureScale = new Vector2(distance / textureLengthScale, 1);
        LazerLine.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
    }
}
