namespace binviz
{
	/**
	 * DirectionEnum and DirectionalEnum are two distinct enums for moving
	 * through the file display.
	*/
	public enum DirectionEnum
	{
		CENTER,
		LEFT,
		RIGHT,
		UP,
		DOWN
	}

	/// <summary>
	/// The Controller switches on this enum. DirectionEnum is a separate type whose members are in
	/// a different order.
	/// </summary>
	public enum DirectionalEnum
	{
		CENTER,
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
} // end namespace
