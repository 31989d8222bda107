/*
 * Root canvas that scales against the factory's reference resolution and parents UI elements. Each
 * process call ticks the canvas, then walks its hierarchy depth-first, ticking every element it
 * reaches. A child without a BaseUIElement stops the walk into its subtree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseUICanvas : BaseUIElement
{
	protected bool myDirtyFlag;
	
	private Canvas _canvas;
	private CanvasScaler _canvasScaler;
	private GraphicRaycaster _graphicRaycaster;

	public BaseUICanvas ()
	{
	}
	
	public void Init()
	{
		_rectTransform = GetComponent<RectTransform>();
		_canvas = GetComponent<Canvas>();
		
		_canvasScaler = GetComponent<CanvasScaler>();
		_canvasScaler.referenceResolution = new Vector2(BaseUIFactory.REF_WIDTH, BaseUIFactory.REF_HEIGHT);
		_canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
		// A match value of 1 scales by height alone, so the usable width varies with the aspect
		// ratio.
		_canvasScaler.matchWidthOrHeight = 1;
		
		_graphicRaycaster = GetComponent<GraphicRaycaster>();
	}
	
	/// <summary>
	/// Camera and distance are set whatever the mode is; planeDistance only affects
	/// screen-space-camera canvases.
	/// </summary>
	public void SetRenderMode(RenderMode pRenderMode, Camera pCamera, float pDistance = 500)
	{
		_canvas.renderMode = pRenderMode;
		_canvas.worldCamera = pCamera;
		_canvas.planeDistance = pDistance;
	}
	
	public void SetSortOrder(int pOrder)
	{
		_canvas.sortingOrder = pOrder;
	}
	
	public void SetTouch(bool pEnable)
	{
		_graphicRaycaster.enabled = pEnable;
	}
	
	public void addChild (BaseUIElement child)
	{
		if (child.gameObject == null) return;
		// Passing false keeps the child's local layout rather than its world position.
		child.gameObject.transform.SetParent(this.gameObject.transform, false);
		SortZOrder();
	}
	
	public BaseUIElement getChild (string pTag)
	{
		List<BaseUIElement> buiElementList = new List<BaseUIElement>();
		List<GameObject> list = this.transform.GetAllChilds();
		foreach (var go in list)
		{
			BaseUIElement element = go.GetComponent<BaseUIElement>();
			buiElementList.Add(element);
		}
		foreach (var element in buiElementList)
		{
			// Returns the first direct child with the tag, or null if none; children without a
			// BaseUIElement are skipped.
			if (element != null && string.Equals(element.GetTag(), pTag)) return element;
		}
		return null;
	}
	
	public void removeChild (BaseUIElement child)
	{
		if (child.gameObject == null) return;
		// Detaching first takes the child out of the hierarchy at once, because Destroy only takes
		// effect at the end of the frame.
		child.gameObject.transform.parent = null;
		GameObject.Destroy(child.gameObject);
	}
	
	public override void process(float dt)
	{
		// The canvas ticks itself before its children.
		base.process(dt);
		
		List<GameObject> list = this.transform.GetAllChilds();
		foreach (var go in list)
		{
			ProcessRecursively(go.transform, dt);
		}
		
	}
	
	private void ProcessRecursively(Transform pTransform, float dt)
	{
		BaseUIElement element = pTransform.GetComponent<BaseUIElement>();
		// The walk stops here, so elements below a plain GameObject are never processed.
		if (element == null) return;
		
		element.process(dt);
		List<GameObject> list = pTransform.GetAllChilds();
		foreach (var go in list)
		{
			ProcessRecursively(go.transform, dt);
		}
	}
}
