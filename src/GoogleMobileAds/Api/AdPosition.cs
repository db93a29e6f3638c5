namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Values are fixed; Top is 0 and so the default position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Анкор для центра верхней части экрана.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Анкор для центра нижней части экрана.
        /// </summary>
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
