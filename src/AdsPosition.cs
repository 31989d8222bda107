/// <summary>
/// Two choices, TOP and BOTTOM, valued 0 and 1 in declaration order.
/// </summary>
public enum AdsPosition
{
	TOP,
	BOTTOM
}
