// Not the engine's API: the one static class through which the host and the tests drive the
// engine stand-in. It keeps the scene's objects, runs frames of a fixed 1/60 s (start, physics,
// update, invokes, coroutines, audio, destroy), takes taps and the app's focus changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private class PendingInvoke
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
        }

        private const BindingFlags MESSAGE_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Vector3 GRAVITY = new Vector3(0, -9.81f, 0);

        private static List<GameObject> sObjects = new List<GameObject>();
        private static List<PendingInvoke> sInvokes = new List<PendingInvoke>();
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> sCoroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static List<Object> sDestroyQueue = new List<Object>();
        private static HashSet<(Collider, Collider)> sOverlaps = new HashSet<(Collider, Collider)>();
        private static bool sTapPending;

        /// <summary>
        /// Sets the platform the game runs as and its data folder, which is created.
        /// </summary>
        public static void Configure(RuntimePlatform platform, string dataPath)
        {
            Application.platform = platform;
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(Application.persistentDataPath);
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / Time.FRAME));
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// A tap: GetMouseButtonDown(0) is true during the next frame, which runs now.
        /// </summary>
        public static void Tap()
        {
            sTapPending = true;
            Frame();
        }

        /// <summary>
        /// The app goes to the background (false) or comes back (true).
        /// </summary>
        public static void SetFocus(bool focused)
        {
            if (!focused)
            {
                Broadcast("OnApplicationFocus", false);
            }
            Broadcast("OnApplicationPause", !focused);
            if (focused)
            {
                Broadcast("OnApplicationFocus", true);
            }
        }

        /// <summary>
        /// Destroys every object now (OnDestroy sent) and resets time, input and audio.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in sObjects.ToArray())
            {
                if (gameObject.transform.parent is null)
                {
                    DestroyNow(gameObject);
                }
            }
            sObjects.Clear();
            sInvokes.Clear();
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            sOverlaps.Clear();
            sTapPending = false;
            Time.Reset();
            AudioListener.pause = false;
        }

        public static GameObject Find(string name)
        {
            return sObjects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public static List<T> FindAll<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in sObjects)
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.mComponents.FindAll(c => c is T).ConvertAll(c => (T)(object)c));
                }
            }
            return found;
        }

        internal static void Register(GameObject gameObject)
        {
            sObjects.Add(gameObject);
        }

        internal static void AwakeHierarchy(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            // Only Awake is sent here; Unity also sends OnEnable to each enabled script right
            // after its Awake.
            foreach (Component component in gameObject.mComponents.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (script != null && !script.mAwoken)
                {
                    script.mAwoken = true;
                    Send(script, "Awake", null);
                }
            }
            foreach (Transform child in gameObject.transform.mChildren.ToArray())
            {
                AwakeHierarchy(child.gameObject);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            sInvokes.Add(new PendingInvoke { Target = target, Method = method, Due = Time.sTime + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            sInvokes.RemoveAll(p => ReferenceEquals(p.Target, target) && p.Method == method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                sCoroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            sDestroyQueue.Add(obj);
        }

        /// <summary>
        /// Sends a message to every script on the object, the method found on the script's class
        /// or a base class, private or not; a handler without the parameter is called without it.
        /// </summary>
        internal static void SendMessage(GameObject gameObject, string message, object argument)
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (Component component in gameObject.mComponents.ToArray())
                {
                    if (component is MonoBehaviour script)
                    {
                        Send(script, message, argument);
                    }
                }
            }
        }

        private static void Send(MonoBehaviour script, string message, object argument)
        {
            for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(MESSAGE_FLAGS))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == message && (count == 0 || (count == 1 && argument != null)))
                    {
                        Call(script, method, count == 0 ? null : new object[] { argument });
                        return;
                    }
                }
            }
        }

        private static void Broadcast(string message, object argument)
        {
            foreach (GameObject gameObject in sObjects.ToArray())
            {
                SendMessage(gameObject, message, argument);
            }
        }

        private static void Frame()
        {
            Time.Advance();
            Input.sMouseDown = sTapPending;
            sTapPending = false;
            List<MonoBehaviour> scripts = FindAll<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts)
            {
                if (script.enabled && script.mAwoken && !script.mStarted)
                {
                    script.mStarted = true;
                    Send(script, "Start", null);
                }
            }
            // Physics steps once per frame with that frame's deltaTime, and FixedUpdate is never
            // sent; Unity steps physics and sends FixedUpdate on its own fixed timestep, 0.02 s by
            // default.
            StepPhysics();
            foreach (MonoBehaviour script in scripts)
            {
                if (script.IsAlive && script.mStarted && script.enabled && script.gameObject.activeInHierarchy)
                {
                    Send(script, "Update", null);
                }
            }
            RunInvokes();
            // A coroutine's Current is never read, so each coroutine advances one step every frame
            // whatever it yields; Unity waits out a yielded WaitForSeconds or other yield
            // instruction.
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> coroutine in sCoroutines.ToArray())
            {
                if (!coroutine.Key.IsAlive || !coroutine.Value.MoveNext())
                {
                    sCoroutines.Remove(coroutine);
                }
            }
            foreach (AudioSource source in FindAll<AudioSource>())
            {
                source.Advance(Time.unscaledDeltaTime);
            }
            // A queued component that is not a GameObject is only marked destroyed here, and no
            // OnDestroy is sent; Unity sends OnDestroy to a destroyed MonoBehaviour.
            foreach (Object obj in sDestroyQueue.ToArray())
            {
                if (obj is GameObject gameObject)
                {
                    DestroyNow(gameObject);
                }
                obj.mDestroyed = true;
            }
            sDestroyQueue.Clear();
            Input.sMouseDown = false;
        }

        private static void RunInvokes()
        {
            while (true)
            {
                PendingInvoke next = null;
                foreach (PendingInvoke pending in sInvokes)
                {
                    if (pending.Due <= Time.sTime + 1e-6 && (next == null || pending.Due < next.Due))
                    {
                        next = pending;
                    }
                }
                if (next == null)
                {
                    return;
                }
                sInvokes.Remove(next);
                if (next.Target.IsAlive)
                {
                    Send(next.Target, next.Method, null);
                }
            }
        }

        /// <summary>
        /// A script's exception is logged and the frame goes on, as in the engine.
        /// </summary>
        private static void Call(MonoBehaviour script, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(script, arguments);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }

        /// <summary>
        /// Moves rigidbodies by their velocity (gravity added when used), then sends
        /// OnTriggerEnter or OnCollisionEnter to both objects of each pair of boxes that begins to
        /// overlap, where one of the two has a Rigidbody.
        /// </summary>
        private static void StepPhysics()
        {
            foreach (Rigidbody body in FindAll<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity += GRAVITY * Time.deltaTime;
                }
                // Bodies only move by their velocity and there is no collision response, so solid
                // boxes pass through each other; Unity's solver pushes them apart.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<BoxCollider> boxes = FindAll<BoxCollider>();
            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i];
                    BoxCollider b = boxes[j];
                    bool hasBody = a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null;
                    if (!hasBody || a.gameObject == b.gameObject || !a.Overlaps(b))
                    {
                        continue;
                    }
                    overlaps.Add((a, b));
                    if (sOverlaps.Contains((a, b)))
                    {
                        continue;
                    }
                    // Only the Enter messages exist here: a pair already in sOverlaps gets nothing
                    // more, and a pair that separates gets no OnTriggerExit or OnCollisionExit.
                    // Unity sends those, along with the Stay messages.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendMessage(a.gameObject, "OnTriggerEnter", b);
                        SendMessage(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        SendMessage(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        SendMessage(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            }
            sOverlaps = overlaps;
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.mDestroyed)
            {
                return;
            }
            foreach (Transform child in gameObject.transform.mChildren.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in gameObject.mComponents.ToArray())
            {
                if (component is MonoBehaviour script && script.mAwoken)
                {
                    // Only OnDestroy is sent here; Unity first sends OnDisable to an enabled
                    // script on an active object.
                    Send(script, "OnDestroy", null);
                }
            }
            gameObject.mDestroyed = true;
            gameObject.transform.parent = null;
            sObjects.Remove(gameObject);
            sInvokes.RemoveAll(p => ReferenceEquals(p.Target.mGameObject, gameObject));
        }
    }
}
