/// <summary>
/// Caps an int from above; limitIntToMax(7, 5) gives 5.
/// </summary>
public class MathUtils
{
	public static int limitIntToMax (int value, int max)
	{
		return value > max ? max : value;
	}
}
