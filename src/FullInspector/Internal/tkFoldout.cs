using System;
using System.Collections;
using System.Collections.Generic;
using FullInspector;
using UnityEngine;


namespace FullInspector.Internal {
    // tk uses MetadataProviders to store information about objects (like if their foldout
    // is expanded or not). When a serialized object is copied (for example,
    // when you click on a field's context menu and hit copy, paste), then the cloned object
    // will have a new guid. All metadata stored for that object (including metadata like
    // its foldout state) will thus be destroyed since it is no longer associated with the
    // object.
    //
    // fiGraphMetadataSerializer allows you to add your own serialization hooks. Take a look
    // at the fiPropertyGraphMetadataSerializer used by the property metadata provider. Basically,
    // we record the path + the type of the object at the path. If possible, if we find a different
    // object with the same path, but new Guid, we will transfer the metadata to that new object.
    // In this case, this will fix the copy/paste.

    [Serializable]
    public class tkFoldoutMetadata : IGraphMetadataItemPersistent {
        /// <summary>
        /// Is the IList/IDictionary/struct/object/etc instance expanded?
        /// </summary>
        public bool IsExpanded;

        /// <summary>
        /// Only collapsed foldouts are written out; an expanded state is left out of the persisted
        /// metadata.
        /// </summary>
        bool IGraphMetadataItemPersistent.ShouldSerialize() {
            return IsExpanded == false;
        }
    }

    /// <summary>
    /// Stores data about the foldout element
    /// </summary>
    [AddComponentMenu("")]
    public class tkFoldoutMetadataStorageComponent
        : fiBaseStorageComponent<tkFoldoutGraphMetadataSerializer> {
    }

    /// <summary>
    /// Serializable so the storage component can keep foldout metadata through Unity serialization.
    /// </summary>
    [Serializable]
    public class tkFoldoutGraphMetadataSerializer : fiGraphMetadataSerializer<tkFoldoutMetadata> {
    }
}

namespace FullInspector.Internal {
    /// <summary>
    /// Supplies foldout metadata from persistent editor storage, using the serializer above to save
    /// it and restore it on load.
    /// </summary>
    public class tkFoldoutMetadataProvider
        : fiPersistentEditorStorageMetadataProvider<tkFoldoutMetadata, Internal.tkFoldoutGraphMetadataSerializer> {
    }
}
