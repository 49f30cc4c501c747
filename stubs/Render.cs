// Stand-in for the Unity engine's renderer, audio device and animator: nothing is drawn and no
// sound is heard; state is kept, each sound played writes one line, and animator triggers run the
// clip events that the host gives. Written from the calls of src/ and example/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture GetTexture(string property) { return m_textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetTexture(string property, Texture texture) { m_textures[property] = texture; }
        public Color GetColor(string property) { return m_colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color color) { m_colors[property] = color; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_material;
        bool m_ownMaterial;

        /// <summary>The renderer's own copy, made from the shared material on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_ownMaterial && m_material != null) m_material = new Material(m_material);
                m_ownMaterial = true;
                return m_material;
            }
            set { m_material = value; m_ownMaterial = false; }
        }

        public Material sharedMaterial { get { return m_material; } set { m_material = value; m_ownMaterial = false; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class DynamicGI
    {
        /// <summary>
        /// The body is empty in this stub, while Unity updates the renderer's materials for global
        /// illumination.
        /// </summary>
        public static void UpdateMaterials(Renderer renderer) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        static void Write(AudioClip clip, float volume)
        {
            Console.WriteLine("sound " + (clip != null ? clip.name : "(none)") + " volume " + volume.ToString("0.##"));
        }

        public void Play()
        {
            // The flag stays true until Pause or Stop is called, since this stub has no playback
            // time, while Unity clears it when a clip that does not loop ends.
            isPlaying = true;
            Write(clip, volume);
        }

        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { Write(oneShot, volume * volumeScale); }
    }

    /// <summary>Keeps triggers and bools; a trigger plays the next of its clips, whose events run after the clip's seconds.</summary>
    public class Animator : Behaviour
    {
        internal static readonly List<(float time, Action callback)> s_events = new List<(float, Action)>();

        readonly Dictionary<string, List<(float seconds, Action[] events)>> m_clips = new Dictionary<string, List<(float, Action[])>>();
        readonly Dictionary<string, int> m_nextClip = new Dictionary<string, int>();
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        public string LastTrigger { get; private set; }

        /// <summary>The host's part: a clip that the trigger plays, with the events at its end.</summary>
        public void AddClip(string trigger, float seconds, params Action[] events)
        {
            if (!m_clips.ContainsKey(trigger)) m_clips[trigger] = new List<(float, Action[])>();
            m_clips[trigger].Add((seconds, events));
        }

        public void SetTrigger(string name)
        {
            LastTrigger = name;
            if (!m_clips.TryGetValue(name, out var clips)) return;
            m_nextClip.TryGetValue(name, out int index);
            m_nextClip[name] = (index + 1) % clips.Count;
            foreach (Action e in clips[index].events) s_events.Add((Time.time + clips[index].seconds, e));
        }

        public void SetBool(string name, bool value) { m_bools[name] = value; }

        internal static void RunEvents()
        {
            foreach (var e in s_events.ToArray())
            {
                if (Time.time < e.time) continue;
                s_events.Remove(e);
                try { e.callback(); }
                catch (Exception ex) { EngineLoop.LogException(ex); }
            }
        }
    }
}
