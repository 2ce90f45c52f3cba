// Stand-in for Unity's Graphic and MaskableGraphic: hold the colour and raycast flag that are set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public virtual Texture mainTexture { get { return null; } }
	}

	public abstract class MaskableGraphic : Graphic {}
}
