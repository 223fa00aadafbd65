namespace SystemUtilities
{
	/// <summary>
	/// Only constructed by its callers; it has no members.
	/// </summary>
	public class HighPerformanceTimer
	{
	}
}
