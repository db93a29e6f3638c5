/*
 * Exposes a Unity Animator along with an Initialize step, a move flag, and triggers and bools set
 * by string id.
 */
using UnityEngine;

namespace FPS
{
    public interface IAnimationControll
    {
        Animator Animator { get; }

        void Initialize();

        void SetMoveBool(bool value);

        void SetTrigger(string id);

        void SetBool(string id, bool value);
    }
}
