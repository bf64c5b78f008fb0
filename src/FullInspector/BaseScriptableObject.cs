namespace FullInspector {
    /// <summary>
    /// A FullSerializer powered version of unity's ScriptableObject.
    /// Built in support for serialization and inspection.
    /// </summary>
    public abstract class BaseScriptableObject : BaseScriptableObject<FullSerializerSerializer> {
    }
}
