using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// Proxies the use of a type TFrom that was looked up using a context of type TContextFrom and converts it to a type TTo
    /// with a context of TContextTo. If you have a simple type that is compatible across two different types, then use
    /// a tkTypeProxy to reuse a tkControl<TFrom, TContextFrom> as a tkControl<TTo, TContextTo>. In order to create your
    /// proxy however, you must create a new class derived from tkControl<TTo, TContextTo>.
    /// </summary>
    public class tkTypeProxy<TFrom, TContextFrom, TTo, TContextTo> : tkControl<TTo, TContextTo> {
        /// <summary>
        /// This control does the real work; every call is forwarded to it with the arguments
        /// converted.
        /// </summary>
        private tkControl<TFrom, TContextFrom> _control;

        /// <summary>
        /// Proxies TTo as TFrom using the given control
        /// </summary>
        public tkTypeProxy(tkControl<TFrom, TContextFrom> control) {
            _control = control;
        }

        /// <summary>
        /// A plain cast through object. It throws InvalidCastException unless the value already is
        /// T, and a null value throws when T is a value type.
        /// </summary>
        private static T Cast<T>(object val) {
            return (T)val;
        }

        public override bool ShouldShow(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.ShouldShow(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }

        /// <summary>
        /// The wrapped control's result is cast back, so at runtime it must also be a TTo.
        /// </summary>
        protected override TTo DoEdit(Rect rect, TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return Cast<TTo>(_control.Edit(rect, Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata));
        }

        protected override float DoGetHeight(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.GetHeight(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }
    }
}
