/// <summary>
/// Interface for types that supply a CharacterInstance.AnimationPose when asked.
/// </summary>
public interface HasAnimPoseData
{
    CharacterInstance.AnimationPose AnimPoseData();
}
