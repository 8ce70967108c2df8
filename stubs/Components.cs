// Stand-in for Unity's camera, light, renderers, particles, materials, textures and sprites: state only, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A pinhole camera: main is the first enabled camera tagged "MainCamera" on an active
    /// GameObject.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Pixel coordinates in a Screen.width x Screen.height screen (origin bottom left), z =
        /// depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            float halfHeight = Screen.height * 0.5f;
            float halfWidth = Screen.width * 0.5f;
            if (Math.Abs(local.z) < 1e-6f)
            {
                return new Vector3(halfWidth, halfHeight, local.z);
            }
            float focal = halfHeight / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            return new Vector3(
                halfWidth + local.x / local.z * focal,
                halfHeight + local.y / local.z * focal,
                local.z);
        }
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public float range = 10f;
        public LightShadows shadows = LightShadows.None;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        // Host-settable: whether some camera sees it.
        public bool isVisible = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>Removes the emitted particles; there are none to keep here.</summary>
        public void Clear()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            return sprite;
        }
    }
}
