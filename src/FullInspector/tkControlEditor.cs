using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Holds a control together with the context used when drawing it.
    /// </summary>
    public class tkControlEditor {
        public bool Debug;

        /// <summary>
        /// The control that we are drawing to
        /// </summary>
        public tkIControl Control;

        /// <summary>
        /// The context for the control being drawn
        /// </summary>
        public object Context;

        public tkControlEditor(tkIControl control)
            : this(false, control) {
        }

        public tkControlEditor(bool debug, tkIControl control) {
            Debug = debug;
            Control = control;
            // Ids are numbered from zero for each editor. The counter is passed by ref so the
            // control can advance it while assigning ids.
            int i = 0;
            control.InitializeId(ref i);
        }
    }
}
