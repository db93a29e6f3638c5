/*
 * Hunger stages stored as bytes, from Full at 0 rising in severity to Famine at 6.
 */
namespace GameCommonLibrary.MessagePackContent.User.Recover
{
    public enum StateOfRecovered : byte
    {
        Full = 0,
        LightHunger = 1,
        AverageHunger = 2,
        SufficientHunger = 3,
        SevereHunger = 4,
        ImpossibleHunger = 5,
        Famine = 6
    }
}
