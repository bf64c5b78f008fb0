using UnityEngine;


namespace FullInspector {
    /// <summary>
    /// A style modifies the look and feel of the control (for example, italicizing null
    /// references or coloring different fields). A style might not be always applicable
    /// (for example, if you have a one time use control you might not want to apply a
    /// style to it).
    ///
    /// A style does not modify a control's core functionality (for example, if ShouldShow
    /// returns false we should never manually draw using GUI.Label).
    /// </summary>
    public abstract class tkStyle<T, TContext> {
        /// <summary>
        /// Activates this style within the context of the given object. This MUST be a
        /// matching call to Deactivate. But, the semantics of what activates/deactivates mean
        /// are actually up to the style; it could be anything, like setting "next label color"
        /// or changing some static state which stores if the next control should draw italics.
        ///
        /// So, depending on your style you could abuse the provided wrapping Activate/Deactivate
        /// calls to do really strange things. USE WITH CAUTION!
        /// </summary>
        public abstract void Activate(T obj, TContext context);

        /// <summary>
        /// Deactivates this style within the context of the given object. This MUST be a
        /// matching call to Activate.
        /// </summary>
        public abstract void Deactivate(T obj, TContext context);
    }
}
