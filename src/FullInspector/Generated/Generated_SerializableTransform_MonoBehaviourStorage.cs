/*
 * Property-drawer container component for SerializableTransform, kept out of the Add Component
 * menu.
 */
using UnityEngine;

namespace FullInspector.Generated {
    [AddComponentMenu("")]
    public class Generated_SerializableTransform_MonoBehaviourStorage
        : fiPropertyDrawerMonoBehaviorContainer<SerializableTransform> {
    }
}
