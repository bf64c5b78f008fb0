using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Keeps the game's save data in the device's persistent data folder, one file per data list, and
/// mirrors it to the cloud save through CloudManager. The lists from NumSharedSaveTypes on are kept
/// once per save slot, for the slot being played. A slot whose files cannot be read is corrupt.
/// </summary>
public class SaveDataManager : Singleton<SaveDataManager>
{
    #region Enums
    public enum DataListNames
    {
        FirstSharedSaveType = 0,    // the save slots
        IAP,
        Achievements,
        NumSharedSaveTypes,         // per slot from here on: the dungeon progress
        DungeonRestart,
        Map
    }
    #endregion Enums

    #region Private Fields
    private const string FOLDER = "SaveData";
    private const string EXTENSION = ".xml";

    private readonly Dictionary<string, SaveDataBaseObject> m_data = new Dictionary<string, SaveDataBaseObject>();
    private readonly HashSet<int> m_corruptSlots = new HashSet<int>();
    private bool m_isInitialized;
    private WQCloudSaveManager m_cloudManager;
    #endregion Private Fields

    #region Public Properties
    public event Action OnIntialized;

    public WQCloudSaveManager CloudManager
    {
        get { return m_cloudManager ?? ( m_cloudManager = new WQCloudSaveManager( this ) ); }
    }

    public static bool IsInitialized { get { return Instance.m_isInitialized; } }

    public static bool IsDownloadingCloud { get { return Instance.CloudManager.IsDownloading; } }
    #endregion Public Properties

    #region Public Static Methods
    /// <summary>
    /// The kept copy of the data, or with useCachedData false the copy read again from storage; null
    /// when nothing was saved.
    /// </summary>
    public static SaveDataBaseObject Load( DataListNames name, bool useCachedData = true )
    {
        string key = Instance.FileKey( name );
        if( !useCachedData )
        {
            Instance.ReadFile( key );
        }
        SaveDataBaseObject data;
        return Instance.m_data.TryGetValue( key, out data ) ? data : null;
    }

    public static void Save( DataListNames name, SaveDataBaseObject data )
    {
        string key = Instance.FileKey( name );
        Instance.m_data[key] = data;
        Directory.CreateDirectory( FolderPath );
        File.WriteAllText( FilePath( key ), Serialize( data ) );
        Instance.CloudManager.Upload();
    }

    public static void SlotsSave( SaveSlots slots )
    {
        Save( DataListNames.FirstSharedSaveType, slots );
    }

    /// <summary>
    /// Removes the per-slot files of every slot no longer in use, then saves the slots.
    /// </summary>
    public static void DeleteSlots( SaveSlots slots )
    {
        for( int i = 0; i < slots.SlotList.Count; i++ )
        {
            if( !slots.SlotList[i].IsValidData )
            {
                foreach( string key in Instance.FileKeys().Where( k => SlotOf( k ) == i ) )
                {
                    Instance.m_data.Remove( key );
                    File.Delete( FilePath( key ) );
                }
                Instance.m_corruptSlots.Remove( i );
            }
        }
        SlotsSave( slots );
    }

    public static bool AnySlotCorrupt()
    {
        return Instance.m_corruptSlots.Count > 0;
    }

    public static bool SaveSlotCorrupt( int slot )
    {
        return Instance.m_corruptSlots.Contains( slot );
    }

    public static void DisableCloudSave()
    {
        Instance.CloudManager.Disable();
    }
    #endregion Public Static Methods

    #region Internal Methods
    /// <summary>
    /// The stored files by key, as text: what the cloud save holds.
    /// </summary>
    internal Dictionary<string, string> ReadFiles()
    {
        return FileKeys().ToDictionary( k => k, k => File.ReadAllText( FilePath( k ) ) );
    }

    /// <summary>
    /// Replaces every stored file with the given ones and reads them in.
    /// </summary>
    internal void WriteFiles( Dictionary<string, string> files )
    {
        foreach( string key in FileKeys() )
        {
            File.Delete( FilePath( key ) );
        }
        Directory.CreateDirectory( FolderPath );
        foreach( var file in files )
        {
            File.WriteAllText( FilePath( file.Key ), file.Value );
        }
        ReadAllFiles();
    }

    internal static string Serialize( object data )
    {
        var text = new StringWriter();
        text.WriteLine( data.GetType().AssemblyQualifiedName );
        using( XmlWriter writer = XmlWriter.Create( text, new XmlWriterSettings { Indent = true } ) )
        {
            new DataContractSerializer( data.GetType() ).WriteObject( writer, data );
        }
        return text.ToString();
    }

    /// <summary>
    /// Throws when the text is not data this manager wrote.
    /// </summary>
    internal static object Deserialize( string text )
    {
        var reader = new StringReader( text );
        Type type = Type.GetType( reader.ReadLine() ?? string.Empty, true );
        using( XmlReader xml = XmlReader.Create( reader ) )
        {
            return new DataContractSerializer( type ).ReadObject( xml );
        }
    }
    #endregion Internal Methods

    #region Private Methods
    private static string FolderPath { get { return Path.Combine( Application.persistentDataPath, FOLDER ); } }

    private static string FilePath( string key )
    {
        return Path.Combine( FolderPath, key + EXTENSION );
    }

    /// <summary>
    /// The slot a per-slot file belongs to, or -1 for shared data.
    /// </summary>
    private static int SlotOf( string key )
    {
        int separator = key.LastIndexOf( '_' );
        return separator < 0 ? -1 : int.Parse( key.Substring( separator + 1 ) );
    }

    private string FileKey( DataListNames name )
    {
        if( name < DataListNames.NumSharedSaveTypes )
        {
            return name.ToString();
        }
        var slots = Load( DataListNames.FirstSharedSaveType ) as SaveSlots;
        return name + "_" + ( slots != null ? slots.CurrentSlot : 0 );
    }

    private IEnumerable<string> FileKeys()
    {
        if( !Directory.Exists( FolderPath ) )
        {
            return new string[0];
        }
        return Directory.GetFiles( FolderPath, "*" + EXTENSION ).Select( Path.GetFileNameWithoutExtension ).ToList();
    }

    private void ReadAllFiles()
    {
        m_data.Clear();
        m_corruptSlots.Clear();
        foreach( string key in FileKeys() )
        {
            ReadFile( key );
        }
    }

    private void ReadFile( string key )
    {
        m_data.Remove( key );
        if( !File.Exists( FilePath( key ) ) )
        {
            return;
        }
        try
        {
            m_data[key] = (SaveDataBaseObject)Deserialize( File.ReadAllText( FilePath( key ) ) );
        }
        catch( Exception e )
        {
            Debug.LogError( "Save data " + key + " cannot be read: " + e.Message );
            if( SlotOf( key ) >= 0 )
            {
                m_corruptSlots.Add( SlotOf( key ) );
            }
        }
    }

    private void Awake()
    {
        ReadAllFiles();
    }

    /// <summary>
    /// Reports ready a frame after the data is read, so listeners added in Awake hear it.
    /// </summary>
    private void Start()
    {
        m_isInitialized = true;
        if( OnIntialized != null )
        {
            OnIntialized();
        }
        GooglePlayConnection.ActionPlayerConnected += CloudManager.Download;
        CloudManager.Download();
    }

    protected override void OnDestroy()
    {
        GooglePlayConnection.ActionPlayerConnected -= CloudManager.Download;
        base.OnDestroy();
    }
    #endregion Private Methods
}
