/*
 * Editor context-menu tools that swap each stickman part between a UI Image prefab and a
 * SpriteRenderer prefab, both loaded from Resources by name. Each new part is tinted with color,
 * and the part it replaces is deleted. The component removes itself on Awake, so it does not
 * survive into a running scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;



public class StickmanImageChange : MonoBehaviour
{
    public Color color;
    private void Awake()
    {
        Destroy(this);
    }
    [ContextMenu("Set SpriteRenderer")]
    public void SetStickmanImage()
    {
        // Matches children named exactly IIIIIII; each is replaced by a sprite part under the same
        // parent, fitted to that parent's rect.
        RectTransform[] transforms = GetComponentsInChildren<RectTransform>().Where(trans => trans.name.Equals("IIIIIII")).ToArray();
        RectTransform stickmanSpriteRenderer = Resources.Load<RectTransform>("Stickman Part Image");
        for (int i =0;i< transforms.Length;i++)
        {
            RectTransform part = Instantiate(stickmanSpriteRenderer, transforms[i].parent, false);
            part.name = stickmanSpriteRenderer.name;
            SpriteRenderer renderer = part.GetComponent<SpriteRenderer>();
            RectTransform rectTrans = transforms[i].parent.GetComponent<RectTransform>();
            Vector2 size = new Vector3(renderer.size.x, renderer.size.y);
            part.transform.position = rectTrans.TransformPoint(rectTrans.rect.center);
            part.transform.localRotation = Quaternion.identity;
            // The sprite's short side is scaled to fill the rect's short side, and its long side
            // is stretched to the rect's long side plus its short side. Example: a 40x10 rect and
            // a 1x2 sprite give ratio 5 and size.x 10, which scales to 50x10.
            if (rectTrans.rect.width > rectTrans.rect.height)
            {
                float ratio = rectTrans.rect.height / size.y;
                size.x = (rectTrans.rect.width + rectTrans.rect.height) / rectTrans.rect.height * size.y;
                renderer.size = size;
                part.transform.localScale = part.transform.localScale * ratio;
            }
            else
            {
                float ratio = rectTrans.rect.width / size.x;
                size.y = (rectTrans.rect.height + rectTrans.rect.width) / rectTrans.rect.width * size.x;
                renderer.size = size;
                part.transform.localScale = part.transform.localScale * ratio;
            }
            renderer.color = color;
            // DestroyImmediate is used because Destroy cannot be called in edit mode.
            DestroyImmediate(transforms[i].gameObject);
        }
    }

    [ContextMenu("Set Canvas UI")]
    public void SetCanvasImage()
    {

        // Accepts both the plain prefab name and the (Clone) suffix that Instantiate adds.
        RectTransform[] transforms = GetComponentsInChildren<RectTransform>().Where(trans => trans.name.Equals("Stickman Part Image") || trans.name.Equals("Stickman Part Image(Clone)")).ToArray();
        RectTransform stickmanImage = Resources.Load<RectTransform>("IIIIIII");
        for (int i = 0; i < transforms.Length; i++)
        {
            RectTransform part = Instantiate(stickmanImage, transforms[i].parent, false);
            part.name = stickmanImage.name;
            // Zero offsets make the new rect's edges coincide with its anchors.
            part.offsetMax = new Vector2(0, 0);
            part.offsetMin = new Vector2(0, 0);
            // Passing true also includes inactive Image children.
            Image[] images = part.GetComponentsInChildren<Image>(true);
            foreach(Image image in images)
            {
                image.color = color;
            }
            DestroyImmediate(transforms[i].gameObject);
        }
    }
}
