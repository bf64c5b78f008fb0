namespace FullInspector {
    /// <summary>
    /// A FullSerializer powered version of SharedInstance. Users should use this
    /// version of the SharedInstance because it will be easier to switch between
    /// different serialization libraries.
    /// </summary>
    public abstract class SharedInstance<T> : SharedInstance<T, FullSerializerSerializer> {
    }
}
