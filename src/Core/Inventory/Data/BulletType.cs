namespace Core.Inventory.Data
{
    /// <summary>
    /// The value order differs from TypeOfShell, so casting between the two enums mixes up
    /// calibers.
    /// </summary>
    public enum BulletType : int
    {
        /// <summary>
        /// 5.56mm для автомата
        /// </summary>
        _5x56mm = 0,

        /// <summary>
        /// 12 calibra
        /// </summary>
        _12g = 1,

        /// <summary>
        /// 9x19 мм для пистолета
        /// </summary>
        _9x19mm = 2,

        /// <summary>
        /// 18 см для арбалета
        /// </summary>
        _bolt = 3
    }
}
