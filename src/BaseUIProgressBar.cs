using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A meter: a filled image showing a percentage. It starts empty.
/// </summary>
public class BaseUIProgressBar : BaseUIElement
{
	private Image _image;

	private float _animationTarget;
	private float _animationDuration;

	public BaseUIProgressBar ()
	{
	}

	public void Init(Sprite pImage, int pZOrder = 0)
	{
		base.Init(pZOrder);
		_canvasRenderer = GetComponent<CanvasRenderer>();
		_image = GetComponent<Image>();
		_image.type = Image.Type.Filled;
		_image.sprite = pImage;
		_image.SetNativeSize();
		_image.fillAmount = 0;
	}

	public void SetType(Image.FillMethod pMethod)
	{
		_image.fillMethod = pMethod;
	}

	public void SetOrigin(Image.OriginVertical pOrigin)
	{
		_image.fillOrigin = (int)pOrigin;
	}

	/// <summary>
	/// pPercent runs 0..100. Animated, the fill moves there from where it is over pDuration
	/// seconds; a new call replaces a running animation.
	/// </summary>
	public void SetPercentage(float pPercent, bool pAnimate, float pDuration = 0.5f)
	{
		StopCoroutine("AnimateFill");
		if (!pAnimate || pDuration <= 0)
		{
			_image.fillAmount = pPercent / 100f;
			return;
		}
		_animationTarget = Mathf.Clamp01(pPercent / 100f);
		_animationDuration = pDuration;
		StartCoroutine("AnimateFill");
	}

	IEnumerator AnimateFill()
	{
		float start = _image.fillAmount;
		float time = 0;
		while (time < _animationDuration)
		{
			yield return null;
			time += Time.deltaTime;
			_image.fillAmount = Mathf.Lerp(start, _animationTarget, time / _animationDuration);
		}
	}
}
