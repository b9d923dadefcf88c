// Stand-in for Unity's built-in components the game's scripts reach: AudioSource, Animator,
// SpriteRenderer, Collider2D, CanvasGroup, and the value types Vector2, Vector3, Color, Mathf.
// A sound that starts or stops is reported through EngineHost.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop, unlike Unity,
            // where it turns false once the clip has ended.
            isPlaying = clip != null;
            if (clip != null) EngineHost.Say("sound " + clip.name + (loop ? " loop" : ""));
        }

        public void PlayOneShot(AudioClip once)
        {
            if (once != null) EngineHost.Say("sound " + once.name);
        }

        public void Stop()
        {
            if (isPlaying) EngineHost.Say("sound stopped " + clip.name);
            isPlaying = false;
        }
    }

    public class Animator : Behaviour { }

    public class SpriteRenderer : Component { }

    public class Collider2D : Behaviour { }

    public class CanvasGroup : Component
    {
        private float shown = 1;

        public float alpha
        {
            get => shown;
            set { if (EngineHost.Changes(ref shown, value)) EngineHost.SayChange("alpha " + name, value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)); }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Gives bare numbers such as "1 0.5 0 1", unlike Unity, whose Color prints in an RGBA(...)
        /// form.
        /// </summary>
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##} {3:0.##}", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);
    }
}
