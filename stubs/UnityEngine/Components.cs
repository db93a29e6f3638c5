// Stand-in for Unity's built-in components (Unity engine): Animator, Animation, AudioSource,
// ParticleSystem, Camera, Canvas, CanvasGroup, Renderer/MeshRenderer. They keep the state that is read back
// (nothing is drawn, played or animated); Camera projects with a perspective of fieldOfView.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public float GetFloat(string name) => _floats.TryGetValue(name, out var value) ? value : 0f;
        /// <summary>
        /// Any name is stored and read back, and GetFloat gives 0 for an unset one. Unity keeps
        /// only the controller's parameters and warns about an unknown name.
        /// </summary>
        public void SetFloat(string name, float value) => _floats[name] = value;

        // Nothing is animated and nothing reads these back.
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }

    public class Animation : Behaviour
    {
        private string _playing;
        public bool isPlaying => _playing != null;
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        /// <summary>
        /// Always true, and mode is ignored; Unity returns false when no clip of that name exists.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            _playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => _playing == name;
        public void Stop() => _playing = null;
    }

    public class AudioClip : Object
    {
#pragma warning disable CS0649 // Filled from an asset's JSON.
        [SerializeField]
        private float _length;
#pragma warning restore CS0649

        public float length => _length;
    }

    /// <summary>Plays for the clip's length (always, when looping) from Play; a one-shot plays over it unheard.</summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private double _startTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }


        public bool isPlaying =>
            _playing && (loop || Time.timeAsDouble < _startTime + (clip == null ? 0f : clip.length));

        public void Play() => PlayDelayed(0f);

        /// <summary>Delay in seconds.</summary>
        public void PlayDelayed(float delay)
        {
            _playing = true;
            _startTime = Time.timeAsDouble + delay;
        }

        public void PlayOneShot(AudioClip clip) { }
        public void Stop() => _playing = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live, active and enabled camera.</summary>
        public static Camera main
        {
            // Tags are ignored here: Unity returns the first enabled camera tagged MainCamera,
            // while this takes any camera.
            get
            {
                foreach (var go in Engine.LiveObjects)
                    if (!go._destroyed && go.activeInHierarchy)
                        foreach (var component in go._components)
                            if (component is Camera camera && camera.enabled)
                                return camera;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var x = (position.x / Screen.width * 2f - 1f) * tan * aspect;
            var y = (position.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var depth = local.z == 0f ? 1e-6f : local.z;
            return new Vector3(local.x / (tan * aspect * depth) * 0.5f + 0.5f, local.y / (tan * depth) * 0.5f + 0.5f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Renderer : Component
    {
        private Material _material;
        public bool enabled { get; set; } = true;

        public Material material
        {
            // A first read makes a blank Material; Unity copies the shared material into the new
            // instance.
            get => _material ?? (_material = new Material { name = name + " (Instance)" });
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
