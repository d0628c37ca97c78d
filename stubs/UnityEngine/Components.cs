// Stand-in for the Unity engine: Camera, Renderer, TrailRenderer, ParticleSystem, AudioSource and
// Animation (components that hold their values; sounds are reported, animations send their events).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.comps) if (c is Camera cam && cam.isActiveAndEnabled && cam.go.tag == "MainCamera") return cam;
                return null;
            }
        }
        /// <summary>Orthographic projection: the screen spans 2 x orthographicSize world units high.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material mat;
        public Material material { get => mat ?? (mat = new Material { name = "Default-Material (Instance)" }); set => mat = value; }
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5f;
        bool playing;
        /// <summary>True from Play (on an active object) until Stop or deactivation.</summary>
        public bool isPlaying => playing;
        public void Play() { if (gameObject.activeInHierarchy) playing = true; }
        public void Stop() => playing = false;
        internal override void OnEngineDisable() => playing = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float time, vol = 1f;
        bool playing;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        /// <summary>Until the clip's length has passed (real time: audio ignores timeScale), or Stop.</summary>
        public bool isPlaying => playing;

        /// <summary>Reported as "AudioSource.Play clip volume 0.00".</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            time = 0;
            playing = clip != null;
            if (playing) EngineHost.Report("AudioSource.Play " + clip.name + " volume " + vol.ToString("0.00", CultureInfo.InvariantCulture));
        }
        public void Stop() { playing = false; time = 0; }
        internal override void OnEngineDisable() => Stop();

        internal void Tick()
        {
            if (!playing || !isActiveAndEnabled) return;
            time += Time.unscaledDeltaTime;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length; else Stop();
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        /// <summary>Plays clip when the component is enabled.</summary>
        public bool playAutomatically = true;
        readonly Dictionary<string, AnimationClip> clips = new();
        AnimationClip cur;
        float t;
        int next, version;
        bool playing;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        internal override void OnEngineEnable() { if (playAutomatically) Play(); }

        /// <summary>Plays clip from its start; a playing clip goes on.</summary>
        public void Play()
        {
            if (clip == null || playing && cur == clip) return;
            cur = clip; playing = true;
            Rewind();
        }
        public void Stop() { playing = false; t = 0; version++; }
        public void Rewind() { t = 0; next = 0; version++; }

        /// <summary>Game time passes; the events passed are sent as messages to the object; the clip stops at its end.</summary>
        internal void Tick()
        {
            if (!playing || !isActiveAndEnabled) return;
            t += Time.deltaTime;
            var evs = cur.events;
            int v = version;
            while (next < evs.Length && evs[next].time <= t)
            {
                var e = evs[next++];
                if (!Engine.Send(gameObject, e.functionName, e)) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
                if (v != version || !playing) return;
            }
            if (t >= cur.length) { playing = false; t = 0; }
        }
    }
}
