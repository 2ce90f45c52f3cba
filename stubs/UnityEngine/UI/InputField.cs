// Stand-in for Unity's InputField: holds the text that is typed (set); no keyboard is shown.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text = "";
	}
}
