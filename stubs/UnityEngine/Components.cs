// Stand-in for the game engine's (UnityEngine) physics, rendering, audio and particle components.
// There is no screen or speaker: sounds and particles print what would be heard or seen.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;

        // A force acts for one physics step of 0.02 seconds.
        public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }

        // The force is turned by the object's rotation about z.
        public void AddRelativeForce(Vector3 force)
        {
            float angle = transform.rotation.eulerAngles.z * MathF.PI / 180f;
            AddForce(new Vector3(force.x * MathF.Cos(angle) - force.y * MathF.Sin(angle), force.x * MathF.Sin(angle) + force.y * MathF.Cos(angle), force.z));
        }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);

        public Bounds bounds
        {
            get { return new Bounds { size = sprite == null ? new Vector3() : new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0f) }; }
        }
    }

    /// <summary>
    /// A blank placeholder picture with a size in world units.
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class BoxCollider2D : Component { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { Debug.Log("[music" + (volume == 0 ? ", muted] " : "] ") + clip.name); }
        public void PlayOneShot(AudioClip clip) { Debug.Log("[sound" + (volume == 0 ? ", muted] " : "] ") + clip.name); }
    }

    public class ParticleSystem : MonoBehaviour
    {
        public bool playOnAwake = true;

        void Awake()
        {
            if (playOnAwake) Play();
        }

        public void Play() { Debug.Log("[particles] " + name); }
    }
}
