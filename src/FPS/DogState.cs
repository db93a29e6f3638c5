/*
 * Three dog behaviour states: Follow, Idle and AttackTarget, numbered 0 to 2.
 */
namespace FPS
{
    public enum DogState
    {
        Follow = 0,
        Idle = 1,
        AttackTarget = 2
    }
}
