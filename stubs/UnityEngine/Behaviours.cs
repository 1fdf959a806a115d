// Stand-in for Unity's Component, Behaviour and MonoBehaviour (no engine here; the life cycle messages are
// found by reflection and sent by SceneState/PlayerLoop, Invoke runs on scaled time) and for the built-in
// components that src/ touches: Camera, AudioSource, ParticleSystem, Renderer, TrailRenderer, Rigidbody2D.
// They keep their state and draw, sound or simulate nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }

        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : m_Name; }
        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else m_Name = value;
        }

        public T GetComponent<T>() { return m_GameObject != null ? m_GameObject.GetComponent<T>() : default(T); }
        public T[] GetComponents<T>() { return m_GameObject != null ? m_GameObject.GetComponents<T>() : new T[0]; }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject != null ? m_GameObject.GetComponentInChildren<T>(includeInactive) : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>(includeInactive) : new T[0];
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>Turning it on/off sends OnEnable/OnDisable to a MonoBehaviour on an active object.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var b = this as MonoBehaviour;
                if (b != null && m_GameObject != null && m_GameObject.m_InScene) SceneState.RefreshBehaviour(b);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Scripts. Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy/OnApplicationPause(bool) are found by
    /// reflection (private too, on the class and its bases). Made with new, it is a plain object.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableSent;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_DestroySent;

        /// <summary>Calls the method named methodName (private too, no parameters) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            SceneState.AddInvoke(this, methodName, time, -1f);
        }

        /// <summary>Calls methodName after time seconds, then every repeatRate seconds (scaled time).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            SceneState.AddInvoke(this, methodName, time, repeatRate <= 0f ? -1f : repeatRate);
        }

    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] int m_CullingMask = -1;

        /// <summary>The first enabled Camera on an active object of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in SceneState.InHierarchyOrder())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponents<Camera>())
                    {
                        if (c.enabled) return c;
                    }
                }
                return null;
            }
        }

        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        /// <summary>Screen and world coincide here (a screen-space canvas): the point itself.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    /// <summary>Keeps clip, volume and loop; no sound device, and nothing reads whether it plays.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    /// <summary>Play state only; a looping system (Unity's default) keeps playing, else plays for its duration.</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] bool m_Looping = true;
        [SerializeField] float m_Duration = 5f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_PlayStart;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_GameObject == null || !m_GameObject.activeInHierarchy) return false;
                return m_Looping || Time.s_Time - m_PlayStart < m_Duration;
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Playing = true;
                p.m_PlayStart = Time.s_Time;
            }
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || m_GameObject == null) return new[] { this };
            return m_GameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyConstraints2D m_Constraints;

        public RigidbodyConstraints2D constraints { get { return m_Constraints; } set { m_Constraints = value; } }
    }
}
