/*
 * Property-drawer container component for DeathSoundGroupReference, kept out of the Add Component
 * menu.
 */
using UnityEngine;

namespace FullInspector.Generated {
    [AddComponentMenu("")]
    public class Generated_DeathSoundGroupReference_MonoBehaviourStorage
        : fiPropertyDrawerMonoBehaviorContainer<DeathSoundGroupReference> {
    }
}
