// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): texts, images, buttons,
// toggles, and events with runtime listeners and persistent calls set in prefab data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in prefab data: "Class.Method" on the target object, with a literal argument or an object's component.
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;
        public string arg;
        public GameObject argObject;

        internal void Invoke()
        {
            var names = method.Split('.');
            var component = target.components.First(c => c.GetType().Name == names[0]);
            bool hasArg = arg != null || argObject != null;
            var m = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(x => x.Name == names[1] && x.GetParameters().Length == (hasArg ? 1 : 0));
            object value = null;
            if (hasArg)
            {
                var type = m.GetParameters()[0].ParameterType;
                value = argObject == null ? Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture)
                    : type == typeof(GameObject) ? argObject : argObject.GetComponent(type);
            }
            m.Invoke(component, hasArg ? new[] { value } : null);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            calls.ForEach(c => c.Invoke());
            listeners.ToList().ForEach(l => l());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            calls.ForEach(c => c.Invoke());
            listeners.ToList().ForEach(l => l(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        [SerializeField] bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
