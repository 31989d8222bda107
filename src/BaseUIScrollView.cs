using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A view that pages through a larger container. The container's bottom left starts at the
/// view's bottom left; page n shows the container n view widths (or heights) along.
/// </summary>
public class BaseUIScrollView : BaseUIElement, IDragHandler, IEndDragHandler
{
	public enum SnapDirection
	{
		Horizontal,
		Vertical,
	}

	// Share of a page a drag must cover to turn the page even when it ends nearer the old one.
	private const float SNAP_THRESHOLD = 0.1f;

	private BaseUINode _container;

	private bool _snapPage;
	private int _totalPage;
	private int _currentPage;
	private SnapDirection _snapDirection;

	//Callback function
	private MonoBehaviour _callbackTarget;
	private string _callbackDidPage;

	public BaseUIScrollView ()
	{
	}

	/// <summary>
	/// Init expects the container, a BaseUINode, as a child of this object.
	/// </summary>
	public override void Init(int pZOrder)
	{
		base.Init(pZOrder);
		_container = GetComponentInChildren<BaseUINode>();
		_container.SetAlignPoint(0, 0);
		_container.SetAnchorPoint(0, 0);
		_container.SetPosition(0, 0);
	}

	public void SetViewSize(float pWidth, float pHeight)
	{
		_rectTransform.sizeDelta = new Vector2(pWidth, pHeight);
	}

	public void SetContainerSize(float pWidth, float pHeight)
	{
		_container.GetComponent<RectTransform>().sizeDelta = new Vector2(pWidth, pHeight);
	}

	public void SetSnapPage(bool pSnap, int pTotalPage, SnapDirection pDirection)
	{
		_snapPage = pSnap;
		_totalPage = pTotalPage;
		_snapDirection = pDirection;
	}

	/// <summary>
	/// The method gets this scroll view each time a page is reached; a missing method is ignored.
	/// </summary>
	public void SetSnapPageCallback(MonoBehaviour pTarget, string pCallback)
	{
		_callbackTarget = pTarget;
		_callbackDidPage = pCallback;
	}

	public void addChild (BaseUIElement child)
	{
		_container.addChild(child);
	}

	/// <summary>
	/// Moves at once and does not check the page against the page count.
	/// </summary>
	public void GoToPage(int pPage)
	{
		_currentPage = pPage;
		_container.SetPosition(PageStep() * pPage);
		if (_callbackTarget != null)
			_callbackTarget.SendMessage(_callbackDidPage, this, SendMessageOptions.DontRequireReceiver);
	}

	public int GetCurrentPage()
	{
		return _currentPage;
	}

	/// <summary>
	/// The container follows the finger along the paging direction; screen pixels are turned into
	/// layout units as the canvas scaler does (by height).
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{
		Vector2 delta = eventData.delta * (BaseUIFactory.HEIGHT / Screen.height);
		if (_snapDirection == SnapDirection.Horizontal) delta.y = 0;
		else delta.x = 0;
		_container.SetPosition(_container.GetPosition() + delta);
	}

	/// <summary>
	/// Snaps to the nearest page; a drag of more than SNAP_THRESHOLD of a page always turns at
	/// least one page that way.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!_snapPage) return;
		Vector2 step = PageStep();
		Vector2 pos = _container.GetPosition();
		float pages = step.x != 0 ? pos.x / step.x : pos.y / step.y;
		int page = Mathf.RoundToInt(pages);
		if (page == _currentPage && Mathf.Abs(pages - _currentPage) > SNAP_THRESHOLD)
			page += pages > _currentPage ? 1 : -1;
		GoToPage(Mathf.Max(0, Mathf.Min(page, _totalPage - 1)));
	}

	// The container's offset for one page: left by the view width, or up by the view height.
	private Vector2 PageStep()
	{
		Rect view = GetContentSize();
		if (_snapDirection == SnapDirection.Horizontal) return new Vector2(-view.width, 0);
		return new Vector2(0, view.height);
	}
}
