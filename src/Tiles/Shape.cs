namespace QwirkleClassLibrary.Tiles
{
    /// <summary>
    /// Enum for shapes.
    /// </summary>
    public enum Shape { Square, Round, Rhombus, Club, Shuriken, Star }
}
