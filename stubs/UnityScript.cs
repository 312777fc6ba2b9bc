// Stand-in for UnityScript.Lang.Array, the engine's script runtime's growable array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();
        public Array() { }
        public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public void Clear() => items.Clear();
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
            return result;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
