// Stand-in for UnityEngine.CanvasGroup (Unity UI): keeps alpha and the touch flags of a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
