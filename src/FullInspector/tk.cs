using FullInspector;
using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Default TKContext type, if you don't care about providing contextual
    /// data to the topKat controls that get invoked
    /// </summary>
    public class tkDefaultContext : tkContextLabelRequest {
        /// <summary>
        /// Fulfils tkContextLabelRequest. It stays null until a caller assigns the label to draw.
        /// </summary>
        public GUIContent Label {
            get;
            set;
        }
    }

    /// <summary>
    /// Helper utility that makes it a bit easier to get access to draw a control
    /// for a TK. You should utilize this if you have a generic type parameter
    /// for your TK and still want to be able to draw.
    /// </summary>
    public class tk<T> : tk<T, tkDefaultContext> {
    }
}
