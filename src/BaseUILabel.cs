using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text field. Its size is the text box; the text is centred in it unless aligned otherwise.
/// </summary>
public class BaseUILabel : BaseUIElement
{
	private Text _text;

	public BaseUILabel ()
	{
	}

	public void Init(string pText, Font pFont, int pZOrder, FontStyle pFontStyle, int pSize, int pLineSpacing, bool pRichText)
	{
		base.Init(pZOrder);

		_canvasRenderer = GetComponent<CanvasRenderer>();
		_text = GetComponent<Text>();
		_text.text = pText;
		_text.font = pFont;
		_text.fontStyle = pFontStyle;
		_text.fontSize = pSize;
		_text.lineSpacing = pLineSpacing;
		_text.supportRichText = pRichText;
		_text.alignment = TextAnchor.MiddleCenter;
	}

	public string GetText()
	{
		return _text.text;
	}

	public void SetText(string pText)
	{
		_text.text = pText;
	}

	public void SetTextFieldSize(float pWidth, float pHeight)
	{
		_rectTransform.sizeDelta = new Vector2(pWidth, pHeight);
	}

	/// <summary>
	/// PreferredSize makes the text box follow the text instead of SetTextFieldSize.
	/// </summary>
	public void SetTextFieldSizeFitter(ContentSizeFitter.FitMode pHorizontal, ContentSizeFitter.FitMode pVertical)
	{
		ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
		if (fitter == null) fitter = gameObject.AddComponent<ContentSizeFitter>();
		fitter.horizontalFit = pHorizontal;
		fitter.verticalFit = pVertical;
	}

	public void SetFontSize(int pSize)
	{
		_text.fontSize = pSize;
	}

	public void SetTextColor(Color pColor)
	{
		_text.color = pColor;
	}

	public void SetTextAlignment(TextAnchor pAlignment)
	{
		_text.alignment = pAlignment;
	}
}
