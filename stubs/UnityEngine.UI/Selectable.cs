// Stand-in for UnityEngine.UI.Selectable, Button and SpriteState (Unity UI): keep the interactable flag and transition settings.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public bool interactable { get; set; } = true;
		public Transition transition { get; set; } = Transition.ColorTint;
		public Graphic targetGraphic { get; set; }
		public SpriteState spriteState { get; set; }
	}

	public class Button : Selectable
	{
	}

	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}
}
