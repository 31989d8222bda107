// Stand-in for UnityEngine.UI.CanvasScaler and GraphicRaycaster (Unity UI): keep the scaling settings and the enabled flag.
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
	}

	public class GraphicRaycaster : MonoBehaviour
	{
	}
}
