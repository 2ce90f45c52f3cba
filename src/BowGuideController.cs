/*
 * Draws a dotted trajectory preview. preview places a lazily built set of dot instances along the
 * constant-acceleration path from this object's position, shrinking and fading them along the two
 * curves. hide turns the whole guide off.
 */
using UnityEngine;

public class BowGuideController : MonoBehaviour
{

    public Transform dotPrefab;
    public int numberOfDot;
    public float previewTime;
    public AnimationCurve scaleCurve;
    public AnimationCurve colorCurve;
    public Transform[] _dots;

    private Transform[] dots
    {
        get
        {
            // The dots are rebuilt whenever numberOfDot no longer matches, so a changed count
            // takes effect on the next preview.
            if (_dots == null || _dots.Length != numberOfDot)
            {
                _dots = new Transform[numberOfDot];
                for (int i = 0; i < numberOfDot; i++)
                {
                    _dots[i] = Instantiate(dotPrefab, transform, false);
                    _dots[i].gameObject.SetActive(true);
                }
            }
            return this._dots;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    public void preview(Vector2 v, Vector2 a, Color _color)
    {
        var dots = this.dots;
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        // Dots are spaced evenly in time from t = 0 to previewTime; e.g. 5 dots over 1 second sit
        // 0.25 s apart, each at v·t + a·t²/2.
        float deltaTime = previewTime / (numberOfDot - 1);
        var originPos = this.transform.position;
        for (var i = 0; i < dots.Length; i++)
        {
            var t = i * deltaTime;
            dots[i].transform.position = originPos + new Vector3(v.x * t + a.x * t * t / 2, v.y * t + a.y * t * t / 2, 0);
            var ratio = i / (dots.Length - 1f);
            var scale = scaleCurve.Evaluate(ratio);
            dots[i].transform.localScale = new Vector3(scale, scale, scale);
            var spriteRenderer = dots[i].transform.GetComponentInChildren<SpriteRenderer>();
            Color newColor = new Color(_color.r, _color.g, _color.b, _color.a * colorCurve.Evaluate(ratio));
            spriteRenderer.color = newColor;
        }
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
