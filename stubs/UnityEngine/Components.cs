// Stand-in for Unity's built-in components: Camera, Animator, Collider, Rigidbody, Sprite and UI Text and Image.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        /// <summary>
        /// A 60 degree perspective camera on the Screen; z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2 / (float)Math.Tan(Math.PI / 6);
            return new Vector3(Screen.width / 2 + focal * p.x / p.z, Screen.height / 2 + focal * p.y / p.z, p.z);
        }
    }

    /// <summary>
    /// Keeps what was set: triggers in order, floats and layer weights by name.
    /// </summary>
    public class Animator : Component
    {
        public int layerCount = 1;
        public List<string> triggers = new List<string>();
        public Dictionary<string, float> values = new Dictionary<string, float>();

        internal override void Cloned()
        {
            triggers = new List<string>(triggers);
            values = new Dictionary<string, float>(values);
        }

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetLayerWeight(int layerIndex, float weight) => values["layer " + layerIndex] = weight;
    }

    /// <summary>
    /// An axis-aligned box around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
