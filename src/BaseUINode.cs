using UnityEngine;

/// <summary>
/// An empty layer that groups UI pieces; its children are kept in z-order.
/// </summary>
public class BaseUINode : BaseUIElement
{
	public BaseUINode ()
	{
	}

	public void addChild (BaseUIElement child)
	{
		if (child.gameObject == null) return;
		// false keeps the child's local layout rather than its world position.
		child.gameObject.transform.SetParent(this.gameObject.transform, false);
		SortZOrder();
	}
}
