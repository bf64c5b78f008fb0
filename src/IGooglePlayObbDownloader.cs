/// <summary>
/// Interface giving expansion, main and patch OBB file paths, a settable public key, and a fetch
/// call.
/// </summary>
public interface IGooglePlayObbDownloader
{
    string PublicKey { get; set; }

    string GetExpansionFilePath();
    string GetMainOBBPath();
    string GetPatchOBBPath();
    
    void FetchOBB();
}
