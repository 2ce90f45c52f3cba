// Stand-in for Unity's UI Image: holds its sprite and fill amount (clamped to 0..1); nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public override Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
	}
}
