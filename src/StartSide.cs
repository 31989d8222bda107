/// <summary>
/// Two choices, PORT and STARBOARD, valued 0 and 1 in declaration order.
/// </summary>
public enum StartSide
{
	PORT,
	STARBOARD
}
