namespace CalsaTra
{
	/// <summary>
	/// A block inside the frame, by Name, and the tag of the attribute whose text is read, in
	/// Value.
	/// </summary>
	public struct TSetBlock
	{
		public string Name;
		public string Value;
	}
}
