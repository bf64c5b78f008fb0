using UnityEngine;
using System;

namespace FullInspector {
    /// <summary>
    /// At its most basic, the Editor Attribute "TypeSpecifier" allows the user to
    /// override the type when editing a field. For example, imagine if you have a
    /// base type ExampleBaseType, and 5 subtypes.
    ///
    /// public class Example {
    ///   public ExampleBaseType Obj;
    /// }
    ///
    /// Normally, you could apply an object list to this to provide a bit more context
    /// as to what type you are looking for. TypeSpecifier is an editor attribute that
    /// allows you edit a TypeSpecifier object instead of the field instance (which
    /// much happen BEFORE their serialization process; so, you must be an editor attribute),
    /// letting you more explicitly say what type the field should have.
    ///
    /// public class Example {
    ///   [ObjectType(Inherit=true)]
    ///   public TypeSpecifier Spec;
    /// }
    ///
    /// This makes TypeSpecifiers incredibly useful when trying to utilize generic data,
    /// because in order to set a generic parameter you must specify a type, but IL2CPP
    /// doesn't generate full generic information.
    ///
    /// To make it a bit easier to work with TypeSpecifiers, you can use the implicit conversion
    /// between System.Type and TypeSpecifier<T>.
    ///
    /// Furthermore, you need to subclass the generic instance to make it work with the Unity Inspector.
    /// For example,
    /// public class MyTypeSpecifier : TypeSpecifier<SomeBaseClassHere> {}
    /// public class MyObj {
    ///   public MyTypeSpecifier TypeSpecifier;
    /// }
    /// </summary>
    public class TypeSpecifier<TBaseType> {
        /// <summary>
        /// Type that represents TBaseType
        /// </summary>
        public Type Type;

        /// <summary>
        /// Initializes the TypeSpecifier instance with a null type.
        /// </summary>
        public TypeSpecifier() {
        }

        /// <summary>
        /// Initializes the TypeSpecifier with the provided Type instance
        /// </summary>
        public TypeSpecifier(Type type) {
            // Nothing checks that type derives from TBaseType, so any Type, or null, is stored.
            Type = type;
        }

        /// <summary>
        /// A null specifier throws NullReferenceException here instead of yielding a null Type.
        /// </summary>
        public static implicit operator Type(TypeSpecifier<TBaseType> specifier) {
            return specifier.Type;
        }

        /// <summary>
        /// A null Type still produces a non-null specifier whose Type is null.
        /// </summary>
        public static implicit operator TypeSpecifier<TBaseType>(Type type) {
            return new TypeSpecifier<TBaseType> { Type = type };
        }

        /// <summary>
        /// Two specifiers are equal when they hold the same Type, and two null Types count as
        /// equal. A subclass such as MyTypeSpecifier compares equal to its base when the Types
        /// match.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as TypeSpecifier<TBaseType>;
            return other != null
                && Type == other.Type;
        }

        public override int GetHashCode() {
            return Type == null ? 0 : Type.GetHashCode();
        }
    }
}
