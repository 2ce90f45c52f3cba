// Stand-in for Unity's AspectRatioFitter: a marker component; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class AspectRatioFitter : UIBehaviour {}
}
