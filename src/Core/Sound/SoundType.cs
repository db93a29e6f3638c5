/*
 * Named sounds for ISoundManager.Play, with None at 0 and Click at 1.
 */
namespace Core.Sound
{
    public enum SoundType
    {
        None = 0,
        Click = 1
    }
}
