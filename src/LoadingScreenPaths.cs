/// <summary>
/// String constants for loading screen assets: the project folder, the matching Resources-relative
/// path, and the parts of asset names.
/// </summary>
public class LoadingScreenPaths
{
    public static readonly string ASSET_FOLDER = "Assets/Game/Resources/UI/LoadingScreen/";
    public static readonly string RESOURCES_PATH = "UI/LoadingScreen/";

    public static readonly string PREFIX = "LS_";
    public static readonly string GENERIC_NAME = "Generic";

    public static readonly string COUNT_FILE = "LoadingScreenCount";
}
