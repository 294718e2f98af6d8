// A plain stand-in for the Unity engine: components that keep their settings; no physics, sound or rendering.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool loop { get; set; }
        /// <summary>
        /// Here isPlaying stays true once Play is called, whereas Unity sets it back to false when
        /// a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Light : Behaviour
    {
    }

    public enum TransparencySortMode
    {
        Default,
        Orthographic
    }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode { get; set; }
    }

    /// <summary>
    /// Keeps the forces and torque it is given; MovePosition moves at once.
    /// </summary>
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Forces add up and are never cleared here, whereas Unity resets totalForce and
        /// totalTorque after each physics step.
        /// </summary>
        public Vector2 totalForce { get; private set; }
        public float totalTorque { get; private set; }

        public void AddForce(Vector2 force)
        {
            totalForce = new Vector2(totalForce.x + force.x, totalForce.y + force.y);
        }

        public void AddTorque(float torque)
        {
            totalTorque += torque;
        }

        public void MovePosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public sealed class ExecuteInEditMode : System.Attribute
    {
    }
}
