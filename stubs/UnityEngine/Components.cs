// Stand-in for Unity's rendering, audio and asset types (Camera, renderers, Mesh, ParticleSystem, AudioSource, AudioMixer, Sprite): they hold what is set and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum MotionVectorGenerationMode { Camera = 0, Object = 1, ForceNoMotion = 2 }

    public sealed class Sprite : Object { }
    public sealed class Mesh : Object { public Bounds bounds { get; set; } }

    public sealed class AudioClip : Object { }

    /// <summary>Play and Stop keep isPlaying; no sound is output.</summary>
    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public float fieldOfView { get; set; } = 60;
        public float farClipPlane { get; set; } = 1000;
        public bool allowMSAA { get; set; } = true;
        public int cullingMask { get; set; } = -1;
    }

    public class Renderer : Component
    {
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public bool receiveShadows { get; set; } = true;
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class TrailRenderer : Renderer { public void Clear() { } }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] mPositions = new Vector3[0];

        public int positionCount
        {
            get => mPositions.Length;
            set => Array.Resize(ref mPositions, value);
        }

        public void SetPosition(int index, Vector3 position) => mPositions[index] = position;
    }

    public sealed class MeshFilter : Component
    {
        Mesh mMesh;
        public Mesh mesh { get => mMesh ??= new Mesh(); set => mMesh = value; }
    }

    public sealed class ParticleSystem : Component
    {
        public void Stop() { }
        public void Emit(int count) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> mGroups = new List<AudioMixerGroup>();

        /// <summary>Stand-in constructor for the mixer loader: one group per name.</summary>
        public AudioMixer(params string[] groupNames) { foreach (string n in groupNames) AddGroup(new AudioMixerGroup { name = n }); }
        public AudioMixer() { }

        /// <summary>Stand-in hook for the mixer loader.</summary>
        public void AddGroup(AudioMixerGroup group) => mGroups.Add(group);

        /// <summary>Groups whose name contains subPath (case-insensitive).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
            mGroups.Where(g => g.name.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
    }
}

// src imports these namespaces but uses nothing in them; a namespace needs a type to exist in the assembly.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Video { internal static class NamespaceMarker { } }
