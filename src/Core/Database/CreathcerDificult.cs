/*
 * Difficulty levels Easy, Average and Hard, given explicit values 0 to 2.
 */
namespace Core.Database
{
    public enum CreathcerDificult
    {
        Easy = 0,
        Average = 1,
        Hard = 2
    }
}
