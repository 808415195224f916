// Stand-in for the Unity engine's built-in components and assets: camera, renderers, particles,
// 2D physics, animator clips and audio. Nothing is drawn or heard; each keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>The first camera made.</summary>
        public static Camera main => Host.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This stub treats the camera as orthographic and ignores its rotation and p.z, unlike
            // Unity, which uses the camera's full projection; with a screen 1000 pixels high and
            // orthographicSize 5, one pixel is 0.01 world units.
            float unit = 2f * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit);
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Plays nothing in this stub; Unity plays the clip once at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volume)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        public Color startColor;
        float stopAt;

        /// <summary>Stopped until played, and again startLifetime seconds after.</summary>
        public bool isStopped => Time.time >= stopAt;

        public void Play()
        {
            stopAt = Time.time + startLifetime;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
    }

    public class PointEffector2D : Component
    {
        public float forceMagnitude;
    }

    public struct RaycastHit2D
    {
        public float distance;
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest active, non-trigger box (position + offset, size, no rotation) that the ray
        /// meets within distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var best = new RaycastHit2D { distance = distance };
            float len = direction.magnitude;
            float[] o = { origin.x, origin.y }, d = { direction.x / len, direction.y / len };
            // Only box colliders are tested here, without rotation; Unity's raycast tests every 2D
            // collider shape.
            foreach (BoxCollider2D box in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()))
            {
                if (box.isTrigger) continue;
                Vector2 c = box.transform.position;
                float[] min = { c.x + box.offset.x - box.size.x / 2f, c.y + box.offset.y - box.size.y / 2f };
                float[] max = { min[0] + box.size.x, min[1] + box.size.y };
                float near = 0f, far = float.MaxValue;
                for (int i = 0; i < 2; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) far = -1f;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near <= best.distance)
                {
                    best = new RaycastHit2D { distance = near, collider = box };
                }
            }
            return best;
        }
    }

    /// <summary>
    /// Plays the clips that the scene gives it; a clip's end event calls its function on the
    /// object's components, as an animation event does.
    /// </summary>
    public class Animator : Component
    {
        readonly Dictionary<string, KeyValuePair<float, string>> clips = new Dictionary<string, KeyValuePair<float, string>>();
        readonly Dictionary<string, float> playingUntil = new Dictionary<string, float>();

        public void AddClip(string trigger, float length, string endEvent)
        {
            clips[trigger] = new KeyValuePair<float, string>(length, endEvent);
        }

        /// <summary>A trigger set again while its clip plays is ignored.</summary>
        public void SetTrigger(string name)
        {
            if (!gameObject.activeInHierarchy || !clips.TryGetValue(name, out var clip)) return;
            if (playingUntil.TryGetValue(name, out float until) && Time.time < until) return;
            playingUntil[name] = Time.time + clip.Key;
            Host.Schedule(clip.Key, () =>
            {
                if (gameObject.activeInHierarchy) Host.SendMessage(gameObject, clip.Value);
            });
        }
    }
}
