// Stand-in for Unity's UI Text: holds the string that is set; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
