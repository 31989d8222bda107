using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each UI piece on a new GameObject with the components its Init looks up, then calls
/// Init. Layout is in reference units: the canvas scaler matches the screen height to REF_HEIGHT,
/// so HEIGHT is always REF_HEIGHT and WIDTH follows the screen's aspect.
/// </summary>
public class BaseUIFactory
{
	public const float REF_WIDTH = 640;
	public const float REF_HEIGHT = 1136;

	public static float HEIGHT = REF_HEIGHT;

	public static float WIDTH
	{
		get { return Screen.width * REF_HEIGHT / Screen.height; }
	}

	public static BaseUICanvas AddCanvas()
	{
		GameObject go = new GameObject("Canvas");
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>();
		go.AddComponent<GraphicRaycaster>();
		// A screen space canvas covers the whole screen in reference units.
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(WIDTH, HEIGHT);
		BaseUICanvas canvas = go.AddComponent<BaseUICanvas>();
		canvas.Init();
		return canvas;
	}

	public static BaseUINode AddNode(int pZOrder)
	{
		GameObject go = new GameObject("Node");
		go.AddComponent<RectTransform>();
		BaseUINode node = go.AddComponent<BaseUINode>();
		node.Init(pZOrder);
		return node;
	}

	/// <summary>
	/// The object is named after the sprite path, e.g. "Home/bg_home".
	/// </summary>
	public static BaseUITexture AddTexture(string pPath, int pZOrder)
	{
		GameObject go = new GameObject(pPath);
		go.AddComponent<Image>();
		go.AddComponent<CanvasGroup>();
		BaseUITexture texture = go.AddComponent<BaseUITexture>();
		texture.Init(LoadSprite(pPath), pZOrder);
		return texture;
	}

	/// <summary>
	/// The object is named after the normal sprite path, e.g. "Home/btn_play_off"; its hidden
	/// label sits on a child.
	/// </summary>
	public static BaseUIButton AddButton(string pNormalPath, string pSelectedPath, int pZOrder, MonoBehaviour pTarget, string pCallback)
	{
		GameObject go = new GameObject(pNormalPath);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		GameObject label = new GameObject("Label");
		label.AddComponent<Text>();
		label.AddComponent<BaseUILabel>();
		label.transform.SetParent(go.transform, false);
		BaseUIButton button = go.AddComponent<BaseUIButton>();
		button.Init(LoadSprite(pNormalPath), LoadSprite(pSelectedPath), pZOrder, pTarget, pCallback);
		return button;
	}

	public static BaseUILabel AddLabel(string pText, string pFontName, int pZOrder, FontStyle pFontStyle, int pSize, int pLineSpacing, bool pRichText)
	{
		GameObject go = new GameObject("Label");
		go.AddComponent<Text>();
		BaseUILabel label = go.AddComponent<BaseUILabel>();
		label.Init(pText, Resources.Load<Font>("GUI/Fonts/" + pFontName), pZOrder, pFontStyle, pSize, pLineSpacing, pRichText);
		return label;
	}

	public static BaseUIProgressBar AddProgressBar(string pPath, int pZOrder)
	{
		GameObject go = new GameObject(pPath);
		go.AddComponent<Image>();
		BaseUIProgressBar bar = go.AddComponent<BaseUIProgressBar>();
		bar.Init(LoadSprite(pPath), pZOrder);
		return bar;
	}

	/// <summary>
	/// The object is named "ScrollView" (a drag goes to it); its container is a child node.
	/// </summary>
	public static BaseUIScrollView AddScrollView(int pZOrder)
	{
		GameObject go = new GameObject("ScrollView");
		go.AddComponent<RectTransform>();
		AddNode(0).transform.SetParent(go.transform, false);
		BaseUIScrollView scrollView = go.AddComponent<BaseUIScrollView>();
		scrollView.Init(pZOrder);
		return scrollView;
	}

	// "none" stands for no sprite.
	private static Sprite LoadSprite(string pPath)
	{
		if (pPath == "none") return null;
		return Resources.Load<Sprite>("GUI/Sprites/" + pPath);
	}
}
