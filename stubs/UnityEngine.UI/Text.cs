// Stand-in for UnityEngine.UI.Text (Unity UI): keeps the text and its font settings; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public float lineSpacing { get; set; } = 1;
		public bool supportRichText { get; set; } = true;
		public TextAnchor alignment { get; set; }
	}
}
