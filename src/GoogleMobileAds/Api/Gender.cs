/*
 * Gender values, with Unknown at 0 followed by Male and Female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
