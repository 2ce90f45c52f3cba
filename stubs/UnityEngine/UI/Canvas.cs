// Stand-in for Unity's Canvas: holds its sorting order; nothing is rendered.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}
