// Stand-in for UnityEngine.UI.ContentSizeFitter (Unity UI): keeps its fit modes; layout is not rebuilt.
namespace UnityEngine.UI
{
	public class ContentSizeFitter : MonoBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
	}
}
