// Stand-in for Unity's media: AudioSource, AudioClip, Animator, ParticleSystem, Renderer, Material, Sprite, Texture2D (state only, no playback or rendering).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name) => _name = name;
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) => _name = name;
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        public Texture2D(string name) => _name = name;
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material(string name) => _name = name;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        internal override void Cloned() => offsets = new Dictionary<string, Vector2>(offsets);
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!clip) Debug.LogError("PlayOneShot was called with a null AudioClip.");
            else if (!isActiveAndEnabled) Debug.LogWarning("Can not play a disabled audio source");
            else EngineHost.Print("[sound]", clip.name);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        float clipTime;
        public float clipLength;
        public string[] clipEndEvents;
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// A trigger here is just a bool set to true that stays set until SetBool clears it; Unity
        /// resets a trigger once a transition consumes it and offers ResetTrigger.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;

        internal override void Enabled() => clipTime = 0;
        internal override void Cloned() => bools = new Dictionary<string, bool>(bools);

        internal void Tick(float deltaTime)
        {
            if (clipLength <= 0) return;
            clipTime += deltaTime * speed;
            if (clipTime < clipLength) return;
            clipTime = 0;
            foreach (var e in clipEndEvents ?? new string[0]) gameObject.SendMessage(e);
        }
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        Material current;
        /// <summary>
        /// With no material set, this creates a blank Default-Material, whereas Unity's material
        /// getter hands back a per-renderer copy of the shared material.
        /// </summary>
        public Material material { get => current ? current : current = new Material("Default-Material"); set => current = value; }
    }

    public class MeshRenderer : Renderer { }
}
