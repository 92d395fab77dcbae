// Small working replacement of the ScriptableObjectArchitecture library, which can't be had here,
// written from this project's callers: variables that call their listeners on every write, and a
// collection of strings.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ScriptableObjectArchitecture
{
    public abstract class BaseVariable : ScriptableObject
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public abstract object BaseValue { get; set; }

        public void AddListener(UnityAction action) => listeners.Add(action);
        public void RemoveListener(UnityAction action) => listeners.Remove(action);

        protected void Raise()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }

    public abstract class BaseVariable<T> : BaseVariable
    {
        [SerializeField] protected T _value;

        public virtual T Value
        {
            get => _value;
            set
            {
                _value = value;
                Raise();
            }
        }

        // Null gives the type's default.
        public override object BaseValue
        {
            get => _value;
            set => Value = value == null ? default : (T)value;
        }

        public static implicit operator T(BaseVariable<T> variable) => variable.Value;
    }

    public class StringVariable : BaseVariable<string> { }
    public class IntVariable : BaseVariable<int> { }
    public class BoolVariable : BaseVariable<bool> { }
    public class ColorVariable : BaseVariable<Color> { }
    public class ObjectVariable : BaseVariable<Object> { }

    public class StringCollection : ScriptableObject, IEnumerable<string>
    {
        [SerializeField] private List<string> _list = new List<string>();

        public string this[int index]
        {
            get => _list[index];
            set => _list[index] = value;
        }

        public int Count => _list.Count;
        public void Add(string item) => _list.Add(item);
        public bool Remove(string item) => _list.Remove(item);
        public bool Contains(string item) => _list.Contains(item);

        public IEnumerator<string> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
