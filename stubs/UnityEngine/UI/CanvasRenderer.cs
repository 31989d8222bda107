// Stand-in for UnityEngine.CanvasRenderer (Unity UI): keeps the alpha a UI piece would be drawn with.
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		private float _alpha = 1;

		public void SetAlpha(float alpha) { _alpha = alpha; }
		public float GetAlpha() { return _alpha; }
	}
}
