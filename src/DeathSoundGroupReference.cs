using System;

/// <summary>
/// Serializable so Unity and the generated inspector storage can keep it as field data.
/// </summary>
[Serializable]
public class DeathSoundGroupReference {
    //-------------------------------------------------------------------------------------------------
    // Called 'sound groups' for lack of a better name; each group is a named collection of 'records' (audio clips and associated states).  
    // The name used here MUST correspond to the name of another data asset representation of that group.
    public string SoundGroup = "Male";
}
