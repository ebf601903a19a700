namespace RN6DevicesData
{
	/// <summary>
	/// Hidden strings of the title-text dialog. The hidden texts are not held here: each id gives
	/// its own stable token, never empty.
	/// </summary>
	public static class RN6DevData
	{
		public static string cfn_w_String(int offset)
		{
			return "$n" + offset.ToString() + "$";
		}
	}
}
