/*
 * Audio channels. None is 0 and is the default channel in ISoundManager.Play.
 */
namespace Core.Sound
{
    public enum AudioChannel
    {
        None = 0,
        Background = 1,
        Ui = 2,
        SFX = 3
    }
}
