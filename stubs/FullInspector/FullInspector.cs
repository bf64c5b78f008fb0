// Stand-in for FullInspector's core (an editor inspector and serializer package): the base classes the
// game's assets and components derive from, and the inspector attributes, which change nothing at run
// time.
using System;
using UnityEngine;

namespace FullInspector
{
    public class FullSerializerSerializer { }

    public abstract class BaseScriptableObject<TSerializer> : ScriptableObject
    {
        protected virtual void OnEnable() { }
    }

    public abstract class BaseBehavior<TSerializer> : MonoBehaviour { }

    public abstract class SharedInstance<T, TSerializer> : BaseScriptableObject<TSerializer>
    {
        public T Instance;
    }

    /// <summary>A component that holds one value of T, so the inspector can draw it.</summary>
    public class fiPropertyDrawerMonoBehaviorContainer<T> : BaseBehavior<FullSerializerSerializer>
    {
        public T Item;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorRangeAttribute : Attribute
    {
        public InspectorRangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorIndentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InspectorShowIfAttribute : Attribute
    {
        public InspectorShowIfAttribute(string memberName) { }
    }
}
