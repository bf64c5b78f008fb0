/*
 * Reports FullSerializer's metadata type as both the default serializer provider and the only
 * loaded one.
 */
using System;

namespace FullInspector.Internal {
    /// <summary>
    /// Default implementation of the fiILoadedSerializers interface
    /// </summary>
    public class fiLoadedSerializers : fiILoadedSerializers {
        public Type DefaultSerializerProvider {
            get {
                return typeof(Serializers.FullSerializer.FullSerializerMetadata);
            }
        }

        public Type[] AllLoadedSerializerProviders {
            get {
                // A new one-element array is built on each read, so a caller that changes it
                // affects no other caller.
                return new[] {
                    typeof(Serializers.FullSerializer.FullSerializerMetadata)
                };
            }
        }
    }
}
