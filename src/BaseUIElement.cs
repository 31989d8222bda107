using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of every UI piece. Position, scale, pivot and anchor live on the RectTransform; visibility
/// is the GameObject's active flag.
/// </summary>
public class BaseUIElement : MonoBehaviour
{
	protected RectTransform _rectTransform;
	protected CanvasRenderer _canvasRenderer;

	public Vector2 myScale = Vector2.one;

	private int _zOrder;

	public BaseUIElement ()
	{
	}

	public virtual void Init(int pZOrder)
	{
		_zOrder = pZOrder;
		_rectTransform = GetComponent<RectTransform>();
	}

	public void SetPosition(float x, float y)
	{
		_rectTransform.anchoredPosition = new Vector2(x, y);
	}

	public void SetPosition(Vector2 pPos)
	{
		_rectTransform.anchoredPosition = pPos;
	}

	/// <summary>
	/// z only orders drawing in depth; a later SetPosition keeps it.
	/// </summary>
	public void SetPosition3D(Vector3 pPos)
	{
		_rectTransform.anchoredPosition3D = pPos;
	}

	public Vector2 GetPosition()
	{
		return _rectTransform.anchoredPosition;
	}

	public Vector2 getPos()
	{
		return GetPosition();
	}

	public void setPos(Vector2 pPos)
	{
		SetPosition(pPos);
	}

	public void SetScale(float x, float y)
	{
		myScale = new Vector2(x, y);
		_rectTransform.localScale = new Vector3(x, y, 1);
	}

	public void setScale(Vector2 pScale)
	{
		SetScale(pScale.x, pScale.y);
	}

	/// <summary>
	/// Elements without a CanvasRenderer (nodes, canvases) are always opaque.
	/// </summary>
	public float getAlpha()
	{
		return _canvasRenderer != null ? _canvasRenderer.GetAlpha() : 1f;
	}

	public void setAlpha(float pAlpha)
	{
		if (_canvasRenderer != null) _canvasRenderer.SetAlpha(pAlpha);
	}

	/// <summary>
	/// The pivot: (0,0) is the bottom left of the element, (0.5,0.5) its centre.
	/// </summary>
	public void SetAnchorPoint(float x, float y)
	{
		_rectTransform.pivot = new Vector2(x, y);
	}

	/// <summary>
	/// The point of the parent the position counts from: (0,0) its bottom left, (0.5,1) its top
	/// centre.
	/// </summary>
	public void SetAlignPoint(float x, float y)
	{
		_rectTransform.anchorMin = new Vector2(x, y);
		_rectTransform.anchorMax = new Vector2(x, y);
	}

	public Rect GetContentSize()
	{
		return _rectTransform.rect;
	}

	public void SetVisible(bool pFlag)
	{
		gameObject.SetActive(pFlag);
	}

	public void setVisible(bool pFlag)
	{
		SetVisible(pFlag);
	}

	public bool IsVisible()
	{
		return gameObject.activeSelf;
	}

	public void setEnableFlag(bool pFlag)
	{
		enabled = pFlag;
	}

	public string GetTag()
	{
		return gameObject.tag;
	}

	public virtual void process(float dt)
	{
	}

	/// <summary>
	/// Lower z-order children come first and so are drawn first; equal z-orders keep the order
	/// they were added in.
	/// </summary>
	public void SortZOrder()
	{
		List<BaseUIElement> list = new List<BaseUIElement>();
		foreach (Transform child in transform)
		{
			BaseUIElement element = child.GetComponent<BaseUIElement>();
			if (element != null) list.Add(element);
		}
		list = list.OrderBy(element => element._zOrder).ToList();
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].transform.SetSiblingIndex(i);
		}
	}
}
