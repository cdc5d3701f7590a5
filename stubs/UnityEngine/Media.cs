// Stand-in for the Unity engine: Animator, audio, Camera, sprites and textures.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string state;
        public float speed = 1;
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void StartRecording(int frameCount) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1, pan;
        internal bool playing;
        public void Play() { playing = true; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        static IEnumerable<Camera> Live()
        {
            var l = new List<Camera>();
            foreach (var r in Engine.roots.ToArray()) Engine.Walk(r, g => { if (g.Live) l.AddRange(g.GetComponents<Camera>().Where(c => c.enabled)); });
            return l;
        }
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera. This stub has no tag check and
        /// takes the first enabled camera on any live object.
        /// </summary>
        public static Camera main { get { return Live().FirstOrDefault(); } }
        public static Camera[] allCameras { get { return Live().ToArray(); } }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Texture2D : Object { }
}
