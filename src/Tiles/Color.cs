namespace QwirkleClassLibrary.Tiles
{
    /// <summary>
    /// Enum for colors.
    /// </summary>
    public enum Color { Red, Blue, Green, Yellow, Orange, Purple }
}
