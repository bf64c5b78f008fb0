// Stand-in for the sound package (DarkTonic.MasterAudio): sound groups made at run time. A creator's
// child DynamicSoundGroups, each with its child DynamicGroupVariations (an AudioSource with the clip),
// become MasterAudio's sound groups on CreateItems, and are removed when the creator is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class DynamicSoundGroupCreator : MonoBehaviour
    {
        readonly List<string> m_created = new List<string>();

        public void CreateItems()
        {
            foreach (Transform child in transform)
            {
                DynamicSoundGroup group = child.GetComponent<DynamicSoundGroup>();
                if (group != null && !m_created.Contains(group.name) && MasterAudio.AddGroup(group))
                {
                    m_created.Add(group.name);
                }
            }
        }

        protected void OnDestroy()
        {
            m_created.ForEach(MasterAudio.RemoveGroup);
        }
    }

    public class DynamicSoundGroup : MonoBehaviour
    {
        /// <summary>The bus the group is routed to (null: none).</summary>
        internal string m_bus;
    }

    public class DynamicGroupVariation : MonoBehaviour
    {
        /// <summary>How many chances out of the group's total this variation has to be picked.</summary>
        public int weight = 1;

        public AudioSource VarAudio { get { return GetComponent<AudioSource>(); } }
    }
}
