namespace FullInspector {
    /// <summary>
    /// A FullSerializer powered version of unity's monobehavior. Built in support
    /// for serialization and inspection.
    /// </summary>
    public abstract class BaseBehavior : BaseBehavior<FullSerializerSerializer> {
    }
}
