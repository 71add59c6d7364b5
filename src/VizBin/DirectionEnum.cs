namespace VizBin
{
    /// <summary>
    /// direction enumerates!
    /// </summary>
    public enum DirectionEnum
    {
        CENTER,
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    /// <summary>
    /// Directional enumerates
    /// </summary>
    public enum DirectionalEnum
    {
        CENTER,
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
