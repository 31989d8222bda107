// Stand-in for UnityEngine.EventSystems.PointerEventData, RaycastResult and EventSystem (Unity UI): what a handler is told about a touch.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}

	public struct RaycastResult
	{
		public Vector3 worldPosition;
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
	}
}
