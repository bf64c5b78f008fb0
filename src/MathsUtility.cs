/// <summary>
/// Number helpers.
/// </summary>
public static class MathsUtility
{
	/// <summary>
	/// Keeps the first digits and zeroes the rest, for example 475 with 2 digits gives 470.
	/// </summary>
	public static int ZeroAllButMostSignificantDigits(int value, int numSignificantDigits)
	{
		int limit = 1;
		for(int i = 0; i < numSignificantDigits; i++)
		{
			limit *= 10;
		}

		int unit = 1;
		while(System.Math.Abs(value / unit) >= limit)
		{
			unit *= 10;
		}

		return (value / unit) * unit;
	}
}
