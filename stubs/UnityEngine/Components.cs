// Stand-in for the Unity engine's built-in components: 2D physics that is not simulated (bodies
// keep the velocity they are given), renderers that draw nothing, the camera's orthographic view,
// the animator's parameters, and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Velocity is only stored in this stub, whereas Unity's physics moves the body by it at
        /// each step.
        /// </summary>
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force / mass;
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool autoConfigureDistance = true;
        public float distance;
        public Vector2 anchor;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class CircleCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    /// <summary>Made by the host, which plays the physics engine's part.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
        public Transform transform => gameObject.transform;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Tests only the object's position against each enabled camera's orthographic view,
        /// whereas Unity checks the renderer's bounds against any camera that renders it.
        /// </summary>
        public bool isVisible => FindObjectsOfType<Camera>().Any(c => c.enabled && c.Sees(transform.position));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size;
        public Color color;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = points;
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    /// <summary>Orthographic only: the view is the position ± orthographicSize high, × aspect wide.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (orthographicSize * aspect) * Screen.width / 2 + Screen.width / 2f,
                (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }

        internal bool Sees(Vector3 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    /// <summary>The screen's size in pixels, which the host sets.</summary>
    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    /// <summary>Keeps its parameters; a trigger that was set reads back as 1 through GetInteger.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? value : 0;
    }

    public class ParticleSystem : Component
    {
        public MainModule main;

        public struct MainModule
        {
            public float duration;
        }
    }

    public class Sprite : Object { }
    public class RuntimeAnimatorController : Object { }

    public class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so nothing is added, whereas Unity adds the required component
        /// when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
