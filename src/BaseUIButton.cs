/*
 * A sprite-swap button built on components already on its GameObject. Init wires the Image, the
 * Button and a child label, and SetLabel shows that label. A pointer click calls a named method on
 * a callback MonoBehaviour through SendMessage, passing this button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaseUIButton : BaseUIElement, IPointerClickHandler
{
	private Image _image;
	private Button _button;
	private BaseUILabel _text;

	//Callback function
	private MonoBehaviour _callbackTarget;
	private string _callbackDidClick;
	
	public BaseUIButton ()
	{
	}
	
	/// <summary>
	/// Every other method uses the components cached here, so Init must run first.
	/// </summary>
	public void Init(Sprite pNormalImage, Sprite pSelectedImage, 
		int pZOrder = 0, MonoBehaviour pTarget = null, string pCallback = "")
	{
		base.Init(pZOrder);

		_canvasRenderer = GetComponent<CanvasRenderer>();
		_image = GetComponent<Image>();
		_image.type = Image.Type.Simple;
		_image.fillCenter = true;
		_image.sprite = pNormalImage;
		// SetNativeSize resizes the rect to the sprite's pixel size.
		_image.SetNativeSize();

		_button = GetComponent<Button>();
		_button.interactable = true;
		_button.transition = Selectable.Transition.SpriteSwap;
		_button.targetGraphic = _image;
		// A fresh SpriteState leaves the highlighted and disabled sprites unset, so only the
		// pressed state swaps.
		SpriteState spriteState = new SpriteState();
		spriteState.pressedSprite = pSelectedImage;
		_button.spriteState = spriteState;

		_text = GetComponentInChildren<BaseUILabel>();
		// The label starts hidden, and GetLabel returns null until SetLabel reveals it.
		_text.gameObject.SetActive(false);

		_callbackTarget = pTarget;
		_callbackDidClick = pCallback;
	}
	
	public void SetLabel(string pText, Font pFont, int pZOrder = 0, 
		FontStyle pFontStyle = FontStyle.Normal,
		int pSize = 28, 
		int pLineSpacing = 1,
		bool pRichText = false)
	{
		_text.gameObject.SetActive(true);
		_text.Init(pText, pFont, pZOrder, pFontStyle, pSize, pLineSpacing, pRichText);
	}
	
	public BaseUILabel GetLabel()
	{
		if (_text.gameObject.activeSelf == false)
			return null;
		else
			return _text;
	}
	
	public void SetNormalImage(string pResPath, string pFileName)
	{
		// Path and file name are joined as they are, so pResPath needs its own trailing separator.
		Sprite normalSprite = Resources.Load<Sprite>(pResPath + pFileName);
		_image.sprite = normalSprite;
		_image.SetNativeSize();
	}
	
	public void SetNormalImage(Sprite pSprite)
	{
		_image.sprite = pSprite;
		_image.SetNativeSize();
	}
	
	public void SetSelectedImage(string pResPath, string pFileName)
	{
		Sprite selectedSprite = Resources.Load<Sprite>(pResPath + pFileName);
		// This replaces the whole SpriteState, so any other state sprites are cleared.
		SpriteState spriteState = new SpriteState();
		spriteState.pressedSprite = selectedSprite;
		_button.spriteState = spriteState;
	}
	
	public void SetSelectedImage(Sprite pSprite)
	{
		SpriteState spriteState = new SpriteState();
		spriteState.pressedSprite = pSprite;
		_button.spriteState = spriteState;
	}
	
	public void SetInteractable(bool pEnable)
	{
		_button.interactable = pEnable;
	}
	
    public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks are ignored when there is no callback target or the button is not interactable.
		// If the target has no matching method, the call does nothing.
		if (_callbackTarget == null || _button.interactable == false)
			return;
		_callbackTarget.SendMessage(_callbackDidClick, this, SendMessageOptions.DontRequireReceiver);
	}
}
