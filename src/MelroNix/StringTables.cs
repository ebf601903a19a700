global using StringTable = MelroNix.StringTables;

namespace MelroNix
{
	/// <summary>
	/// The hidden string table of the MelroNix part, reached as StringTable.Get/GetString and
	/// StringTable.StringTable.Get/GetString; all four forms read the same ids. The
	/// hidden texts are not held here: each id gives its own stable token, never empty, so a key
	/// written and read through one id agrees.
	/// </summary>
	public static class StringTables
	{
		public static string Get(int offset)
		{
			return "$s" + offset.ToString() + "$";
		}

		public static string GetString(int offset)
		{
			return Get(offset);
		}

		public static class StringTable
		{
			public static string Get(int offset)
			{
				return StringTables.Get(offset);
			}

			public static string GetString(int offset)
			{
				return StringTables.Get(offset);
			}
		}
	}
}
