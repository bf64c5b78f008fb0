using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Mirrors the save data to the game service's cloud save, as one saved game holding every file.
/// On sign-in it downloads the cloud copy: a missing copy is replaced by the local data, a copy
/// when there is no local data is taken, and a copy that differs from the local data is a conflict,
/// which OverrideQuery asks the player to resolve.
/// </summary>
public class WQCloudSaveManager
{
    #region Enums
    public enum ResolutionType
    {
        KeepLocal,
        KeepCloud,
        Ignore
    }
    #endregion Enums

    #region Private Fields
    private const string SAVED_GAME_NAME = "SaveData";

    private readonly SaveDataManager m_saveDataManager;
    private Dictionary<string, string> m_cloudFiles;
    private bool m_disabled;
    #endregion Private Fields

    #region Public Properties
    /// <summary>
    /// Called when the local and cloud saves conflict; with none set the local save is kept.
    /// </summary>
    public Action OverrideQuery { get; set; }

    public bool IsDownloading { get; private set; }
    #endregion Public Properties

    public WQCloudSaveManager( SaveDataManager saveDataManager )
    {
        m_saveDataManager = saveDataManager;
    }

    #region Public Methods
    public void Download()
    {
        if( !m_disabled && !IsDownloading && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED )
        {
            IsDownloading = true;
            GooglePlaySavedGamesManager.Instance.Load( SAVED_GAME_NAME, OnDownloaded );
        }
    }

    public void ResolveDataWith( ResolutionType resolution )
    {
        IsDownloading = false;
        if( resolution == ResolutionType.KeepLocal )
        {
            Upload();
        }
        else if( resolution == ResolutionType.KeepCloud )
        {
            m_saveDataManager.WriteFiles( m_cloudFiles );
        }
    }

    /// <summary>
    /// Sends the local data to the cloud, unless a download waits to be resolved.
    /// </summary>
    public void Upload()
    {
        if( !m_disabled && !IsDownloading && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED )
        {
            GooglePlaySavedGamesManager.Instance.Save( SAVED_GAME_NAME, SaveDataManager.Serialize( m_saveDataManager.ReadFiles() ) );
        }
    }

    /// <summary>
    /// Stops using the cloud for this run, ending any download.
    /// </summary>
    public void Disable()
    {
        m_disabled = true;
        IsDownloading = false;
    }
    #endregion Public Methods

    #region Private Methods
    private void OnDownloaded( string savedGame )
    {
        if( !IsDownloading )
        {
            return;
        }
        Dictionary<string, string> localFiles = m_saveDataManager.ReadFiles();
        m_cloudFiles = savedGame != null ? (Dictionary<string, string>)SaveDataManager.Deserialize( savedGame ) : null;
        if( m_cloudFiles == null )
        {
            ResolveDataWith( ResolutionType.KeepLocal );
        }
        else if( localFiles.Count == 0 )
        {
            ResolveDataWith( ResolutionType.KeepCloud );
        }
        else if( localFiles.OrderBy( f => f.Key ).SequenceEqual( m_cloudFiles.OrderBy( f => f.Key ) ) || OverrideQuery == null )
        {
            ResolveDataWith( ResolutionType.Ignore );
        }
        else
        {
            OverrideQuery();
        }
    }
    #endregion Private Methods
}
