// Stand-in for Unity's Component, Behaviour and MonoBehaviour, not Unity's own code: the messages
// (Awake, Start, Update...) are sent by EngineLoop; coroutines run there too.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Turning a script on or off on an active object sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null) EngineLoop.EnabledChanged(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake has been sent.</summary>
        internal bool awoken;
        /// <summary>OnEnable has been sent and OnDisable not since: it gets Start, Update and LateUpdate.</summary>
        internal bool running;
        /// <summary>Start has been sent.</summary>
        internal bool started;

        /// <summary>
        /// Runs routine at once up to its first yield, then on from the frames the yields name. On an
        /// inactive object nothing runs and null is returned.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

        /// <summary>Stops the coroutine running that very iterator object, if any.</summary>
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.routine == routine); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }
    }
}
