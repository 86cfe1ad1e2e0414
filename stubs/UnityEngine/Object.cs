// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Not the engine: a plain replacement that keeps the
// lifecycle the game's scripts rely on. EngineLoop runs it.
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        internal bool mDestroyed;
        private string mName;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal virtual bool IsAlive
        {
            get { return !mDestroyed; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || !a.IsAlive;
            bool bIsNull = b is null || !b.IsAlive;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = (original as GameObject).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// Copies a GameObject with its components; the copy is active and gets Awake at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(false);
            foreach (Component component in source.mComponents)
            {
                if (!(component is Transform))
                {
                    copy.mComponents.Add(component.CopyTo(copy));
                }
            }
            copy.SetActive(true);
            return copy as T;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }
    }

    public class GameObject : Object
    {
        private bool mActiveSelf = true;
        internal readonly List<Component> mComponents = new List<Component>();

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.mGameObject = this;
            mComponents.Add(transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating sends Awake to the scripts here and below that have not had it yet.
        /// </summary>
        public void SetActive(bool value)
        {
            mActiveSelf = value;
            EngineLoop.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.mGameObject = this;
            mComponents.Add(component);
            EngineLoop.AwakeHierarchy(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        internal override bool IsAlive
        {
            get { return !mDestroyed && mGameObject.IsAlive; }
        }

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        /// <summary>
        /// Field values are copied; the copy is bound to the new object.
        /// </summary>
        internal Component CopyTo(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.mGameObject = target;
            copy.OnCopied();
            return copy;
        }

        internal virtual void OnCopied()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        /// <summary>
        /// Calls the parameterless method of that name after the delay, in scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            EngineLoop.StartCoroutine(this, routine);
        }

        internal override void OnCopied()
        {
            mAwoken = false;
            mStarted = false;
        }
    }

    /// <summary>
    /// Position relative to the parent, and Euler angles. Rotation does not turn the children.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 mLocalPosition;
        private Vector3 mEulerAngles;
        private Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 position
        {
            get { return mParent is null ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = mParent is null ? value : value - mParent.position; }
        }

        public Vector3 eulerAngles
        {
            get { return mEulerAngles; }
            set { mEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(mEulerAngles); }
            set { eulerAngles = value.mEulerAngles; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (!(mParent is null))
                {
                    mParent.mChildren.Remove(this);
                }
                mParent = value;
                if (!(value is null))
                {
                    value.mChildren.Add(this);
                }
                position = world;
            }
        }

        /// <summary>
        /// Turns the position about point on axis by angle degrees (counter-clockwise seen from
        /// the axis' tip), and the orientation with it.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            double radians = angle * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(radians);
            float sin = (float)System.Math.Sin(radians);
            Vector3 k = axis / axis.magnitude;
            Vector3 v = position - point;
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * cos + cross * sin + k * (dot * (1 - cos));
            eulerAngles = mEulerAngles + k * angle;
        }

        private static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public class RectTransform : Transform
    {
    }
}
