// Stand-in for Unity's player loop, not Unity's own code: the host steps it frame by frame, and it
// sends the scripts their messages, runs their coroutines and carries out Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: Unity's player loop, stepped by the host.</summary>
    public static class EngineLoop
    {
        /// <summary>Real seconds per frame.</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Every GameObject not yet destroyed, scene and assets, in the order made.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        /// <summary>The trigger pairs entered and not yet left: both sides get OnTriggerStay each frame.</summary>
        static readonly List<Collider[]> touching = new List<Collider[]>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Empties the scene at once (no messages) and the Resources table, and puts Time, Input,
        /// Screen, Application, QualitySettings, RenderSettings, the listener's volume and the
        /// project's layers back to their defaults. PlayerPrefs are kept.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component component in g.components) component.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            touching.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            QualitySettings.Reset();
            RenderSettings.Reset();
            AudioListener.Reset();
            LayerMask.projectLayers.Clear();
        }

        /// <summary>
        /// One frame: Start for scripts not yet started, Update, the coroutines due, the Animators,
        /// LateUpdate, a render of each enabled camera, the pending Destroys, then OnTriggerStay for
        /// each pair still touching.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.scaledTime += Time.deltaTime;
            Time.realTime += FrameTime;

            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.running && !behaviour.destroyed && !behaviour.started && !DestroyPending(behaviour.transform))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.running && !behaviour.destroyed && behaviour.started) Send(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame && Time.scaledTime >= coroutine.resumeTime - 1e-6
                    && (coroutine.waitFor == null || coroutine.waitFor.done))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Animator animator in g.components.OfType<Animator>().ToArray()) animator.Play(Time.deltaTime);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.running && !behaviour.destroyed && behaviour.started) Send(behaviour, "LateUpdate");
            }
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.engineActive) continue;
                foreach (Camera camera in g.components.OfType<Camera>().ToArray())
                    if (camera.enabled) camera.Render();
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
            touching.RemoveAll(p => !p[0] || !p[1]);
            foreach (Collider[] pair in touching.ToArray())
            {
                SendToSide(pair[0], "OnTriggerStay", pair[1]);
                SendToSide(pair[1], "OnTriggerStay", pair[0]);
            }
        }

        /// <summary>
        /// As many frames as fit in that many real seconds, at least one. The count is taken in
        /// double precision with a tolerance of a millionth, so 30 s at 1/60 s are 1800 frames.
        /// </summary>
        public static void Run(float seconds)
        {
            double exact = (double)seconds / FrameTime;
            int frames = Math.Max(1, (int)Math.Floor(exact + 1e-6 * Math.Max(1, exact)));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>OnApplicationQuit to every script on an active object, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours()) Send(behaviour, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// OnTriggerEnter (or OnTriggerExit) with b to the scripts of a's object, and of the object of
        /// a's rigidbody when that is another; then the same with a to b's side. Entered pairs get
        /// OnTriggerStay each frame until they exit.
        /// </summary>
        public static void Trigger(Collider a, Collider b, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            SendToSide(a, message, b);
            SendToSide(b, message, a);
            touching.RemoveAll(p => p[0] == a && p[1] == b);
            if (enter) touching.Add(new[] { a, b });
        }

        /// <summary>OnCollisionEnter to both sides, each with a Collision at that relative velocity.</summary>
        public static void Collide(Collider a, Collider b, Vector3 relativeVelocity)
        {
            SendToSide(a, "OnCollisionEnter", new Collision { relativeVelocity = relativeVelocity });
            SendToSide(b, "OnCollisionEnter", new Collision { relativeVelocity = relativeVelocity });
        }

        /// <summary>Names one of the project's own layers for LayerMask.NameToLayer.</summary>
        public static void SetLayer(string name, int layer) { LayerMask.projectLayers[name] = layer; }

        static void SendToSide(Collider collider, string message, object other)
        {
            GameObject own = collider.gameObject;
            own.SendMessage(message, other);
            Rigidbody body = collider.attachedRigidbody;
            if (body != null && body.gameObject != own) body.gameObject.SendMessage(message, other);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.engineActive) continue;
                foreach (Component component in g.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null) found.Add(behaviour);
                }
            }
            return found;
        }

        /// <summary>
        /// Calls the script's method of that name (any access, found up to MonoBehaviour), with the
        /// argument if it takes one. An exception is reported on the error stream, as Unity logs it,
        /// and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string name, object argument = null)
        {
            MethodInfo method;
            if (!messages.TryGetValue((behaviour.GetType(), name), out method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name && !candidate.ContainsGenericParameters && candidate.GetParameters().Length <= 1)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                messages[(behaviour.GetType(), name)] = method;
            }
            if (method == null) return;
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Brings the engine's view of top and everything below it up to date: Awake (first time)
        /// and OnEnable to what became active in the hierarchy, OnDisable to what stopped being so,
        /// whose coroutines end.
        /// </summary>
        internal static void SyncTree(GameObject top)
        {
            foreach (GameObject g in Subtree(top))
            {
                bool active = g.activeInHierarchy;
                if (active == g.engineActive) continue;
                g.engineActive = active;
                foreach (Component component in g.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || behaviour.destroyed) continue;
                    if (active && g.engineActive) EnableBehaviour(behaviour);
                    else if (!active) Disable(behaviour);
                }
            }
        }

        /// <summary>Awake if never sent, then OnEnable if the script is switched on and not yet running.</summary>
        internal static void EnableBehaviour(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.m_Enabled && !behaviour.running && !behaviour.destroyed && behaviour.gameObject.engineActive)
            {
                behaviour.running = true;
                Send(behaviour, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.running)
            {
                behaviour.running = false;
                Send(behaviour, "OnDisable");
            }
            StopCoroutines(behaviour, c => true);
        }

        /// <summary>A script switched on or off: OnEnable or OnDisable when its object is active.</summary>
        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.gameObject.engineActive) return;
            if (behaviour.m_Enabled) EnableBehaviour(behaviour);
            else if (behaviour.running)
            {
                behaviour.running = false;
                Send(behaviour, "OnDisable");
            }
        }

        /// <summary>top and all below it, depth first, each parent before its children.</summary>
        internal static List<GameObject> Subtree(GameObject top)
        {
            List<GameObject> found = new List<GameObject>();
            AddSubtree(top, found);
            return found;
        }

        static void AddSubtree(GameObject g, List<GameObject> found)
        {
            found.Add(g);
            foreach (Transform child in g.transform.children) AddSubtree(child.gameObject, found);
        }

        /// <summary>The components of that type on active objects of the scene.</summary>
        internal static List<Component> FindComponents(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component component in g.components)
                {
                    if (!component.destroyed && type.IsInstanceOfType(component)) found.Add(component);
                }
            }
            return found;
        }

        /// <summary>
        /// Takes a GameObject out of the scene for Resources: detached from any parent, its root
        /// active again, nothing below it running, all without messages.
        /// </summary>
        internal static void MakeAsset(GameObject asset)
        {
            asset.transform.Reparent(null);
            asset.isAsset = true;
            asset.m_ActiveSelf = true;
            foreach (GameObject g in Subtree(asset))
            {
                g.engineActive = false;
                foreach (Component component in g.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null) continue;
                    behaviour.running = false;
                    StopCoroutines(behaviour, c => true);
                }
            }
        }

        /// <summary>Whether the object or one above it waits for its Destroy: such a script gets no Start.</summary>
        static bool DestroyPending(Transform t)
        {
            for (; t != null; t = t.m_Parent)
                if (pendingDestroy.Contains(t.gameObject)) return true;
            return false;
        }

        internal static void DestroyLater(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Destroys now: OnDisable to what runs, then OnDestroy to what woke, over the whole tree of
        /// a GameObject or the one component; a Transform is not destroyed on its own.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject gameObject = obj as GameObject;
            Component single = obj as Component;
            if (gameObject == null && single == null)
            {
                obj.destroyed = true;
                return;
            }
            if (single is Transform) return;
            List<GameObject> tree = gameObject != null ? Subtree(gameObject) : null;
            List<Component> parts = new List<Component>();
            if (tree == null) parts.Add(single);
            else foreach (GameObject g in tree) parts.AddRange(g.components);

            foreach (Component component in parts)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.running)
                {
                    behaviour.running = false;
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Component component in parts)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null) continue;
                if (behaviour.awoken) Send(behaviour, "OnDestroy");
                StopCoroutines(behaviour, c => true);
            }
            foreach (Component component in parts) component.destroyed = true;
            if (tree == null)
            {
                single.gameObject.components.Remove(single);
                return;
            }
            gameObject.transform.Reparent(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Runs the coroutine to its next yield and notes what that waits for: null, a number or any
        /// other value the next frame; WaitForSeconds that much scaled time; a Coroutine, or an
        /// IEnumerator (started as a coroutine of the same script), its end.
        /// </summary>
        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || coroutine.done)
            {
                coroutine.done = true;
                return;
            }
            object yielded = coroutine.routine.Current;
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutine.resumeTime = 0;
            coroutine.waitFor = null;
            WaitForSeconds wait = yielded as WaitForSeconds;
            if (wait != null) coroutine.resumeTime = Time.scaledTime + wait.seconds;
            else if (yielded is Coroutine) coroutine.waitFor = (Coroutine)yielded;
            else if (yielded is IEnumerator) coroutine.waitFor = StartCoroutine(coroutine.owner, (IEnumerator)yielded);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner && which(coroutine)) coroutine.done = true;
            }
        }
    }
}
