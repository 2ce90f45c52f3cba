// Stand-in for Unity's UIBehaviour: the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour {}
}
