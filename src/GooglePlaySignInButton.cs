/*
 * Drives a single button that signs in to or out of game services. On Start it subscribes to the
 * connection manager's sign-in and sign-out events and to connection results, then sets the label
 * and interactivity from the current connection state. A press first makes sure the GET_ACCOUNTS
 * permission is granted, asking for it if needed, and then signs out when connected or signs in
 * otherwise. Signing in shows a blocking overlay and installs a cloud override query that closes
 * the overlay and opens the data override popup. The subscriptions are removed once, either when
 * the title menu prepares to exit or on destroy, guarded by a flag.
 */
using System;
using I2.Loc;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvivik.GameServices;

public class GooglePlaySignInButton : MonoBehaviour
{
    /// <summary>
    /// These terms have no "Menus/" prefix, unlike the permission terms below.
    /// </summary>
    private string GOOGLE_SIGN_IN = "GOOGLE_SIGN_IN";
    private string GOOGLE_SIGN_OUT = "GOOGLE_SIGN_OUT";


    private const string GET_ACCOUNTS_PERMISSION_TITLE = "Menus/GET_ACCOUNTS_PERMISSION_TITLE";
    private const string GET_ACCOUNTS_PERMISSION_DESCRIPTION = "Menus/GET_ACCOUNTS_PERMISSION_DESCRIPTION";
    private const string GET_ACCOUNTS_CANT_REQUEST_TITLE = "Menus/GET_ACCOUNTS_CANT_REQUEST_TITLE";
    private const string GET_ACCOUNTS_CANT_REQUEST_DESCRIPTION = "Menus/GET_ACCOUNTS_CANT_REQUEST_DESCRIPTION";
    
    [SerializeField]
    private TextMeshProUGUI m_buttonText;

    [SerializeField]
    private Button m_button;

    [SerializeField]
    private InventoryBasePanel m_blockOverlay;
    
    private MessageDispatcherUtility.Listener[ ] m_listeners;
    /// <summary>
    /// Set while the delegates are subscribed, so attach and detach each act only once per cycle.
    /// </summary>
    private bool m_gameServicesDelegatesAttached;

    private void Awake()
    {
        CreateListeners();
    }

    private void Start()
    {
        // Subscribes before reading the state, so any later change also reaches the button.
        AttachGameServicesDelegates();
        UpdateButtonAndCaption();
    }

    private void OnDestroy()
    {
        if( m_listeners != null )
        {
            MessageDispatcherUtility.RemoveListeners( m_listeners, true ); 
        }
        DettachGameServicesDelegates();
    }

    /// <summary>
    /// Unsubscribes as soon as the title menu starts leaving; the flag then makes the detach in
    /// OnDestroy do nothing.
    /// </summary>
    private void OnStartExitingTitleMenu( IMessage rmessage )
    {
        DettachGameServicesDelegates();
    }

    private void OnStateChanged()
    {
        UpdateButtonAndCaption();
    }

    private void CreateListeners()
    {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners( new MessageDispatcherUtility.Listener[ ] {
             new MessageDispatcherUtility.Listener( "TITLE_MENU__PREPARE_EXIT", OnStartExitingTitleMenu )
        } );
    }

    private void UpdateButtonAndCaption()
    {
        GameServicesConnectionState.ConnectionState state = Singleton<GameServicesConnectionManager>.Instance.GetState();

        // Disconnected gives an enabled "sign in" button, Connecting a disabled button with its
        // caption unchanged, and Connected an enabled "sign out" button; any other state throws.
        switch ( state )
        {
            case GameServicesConnectionState.ConnectionState.Disconnected:
            {
                EnableButton(true, GOOGLE_SIGN_IN);
                break;  
            }
            case GameServicesConnectionState.ConnectionState.Connecting:
            {
                EnableButton(false, string.Empty);
                break;
            }
            case GameServicesConnectionState.ConnectionState.Connected:
            {
                EnableButton(true, GOOGLE_SIGN_OUT);
                break;
            }
            default:
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }

    private void EnableButton(bool enable, string term = "" )
    {
        // An empty term keeps the current caption, so callers can change interactivity alone.
        if( term != string.Empty )
        {
            m_buttonText.text = LocalizationManager.GetTranslation( term );   
        }
        
        m_button.interactable = enable;
    }

    private void AttachGameServicesDelegates()
    {
        if( m_gameServicesDelegatesAttached == false )
        {
            Singleton<GameServicesConnectionManager>.Instance.OnSignedOut += OnStateChanged;
            Singleton<GameServicesConnectionManager>.Instance.OnSignInFailed += OnStateChanged;
            Singleton<GameServicesConnectionManager>.Instance.OnSignInSucceed += OnStateChanged;
            GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
            
            m_gameServicesDelegatesAttached = true;
        }
    }

    private void OnConnectionResult( GooglePlayConnectionResult result )
    {
        // Closes the overlay whatever the result, including a failure.
        m_blockOverlay.ClosePanel();
    }

    private void DettachGameServicesDelegates()
    {
        if( m_gameServicesDelegatesAttached )
        {
            Singleton<GameServicesConnectionManager>.Instance.OnSignedOut -= OnStateChanged;
            Singleton<GameServicesConnectionManager>.Instance.OnSignInFailed -= OnStateChanged;
            Singleton<GameServicesConnectionManager>.Instance.OnSignInSucceed -= OnStateChanged;
            GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
            
            m_gameServicesDelegatesAttached = false;
        }
    }

    public void ToggleSignInOut()
    {
        // Without the permission, the button stays disabled while the request runs, and the
        // outcome arrives in OnPermissionsResolved.
        if( PermissionsManager.IsPermissionGranted( AN_Permission.GET_ACCOUNTS ) == false )
        {
            EnableButton( false, string.Empty );
            AndroidInGamePermissionsRepeatRequest request = new AndroidInGamePermissionsRepeatRequest( GET_ACCOUNTS_PERMISSION_TITLE,
                GET_ACCOUNTS_PERMISSION_DESCRIPTION, OnPermissionsResolved, AndroidInGamePermissionsRequest.ShowPopup,
                GET_ACCOUNTS_CANT_REQUEST_TITLE, GET_ACCOUNTS_CANT_REQUEST_DESCRIPTION, AN_Permission.GET_ACCOUNTS );

            request.StartRequestProcess();
        }
        else
        {
            if( IsConnected() )
            {
                Singleton<GameServicesConnectionManager>.Instance.SignOut();
            }
            else
            {
                SignIn();
            }
        }
    }

    private void OnPermissionsResolved( AndroidInGamePermissionsRequest.RequestPermissionResult result )
    {
        if( result == AndroidInGamePermissionsRequest.RequestPermissionResult.Success )
        {
            SignIn();
        }
        else
        {
            // On refusal the button is enabled again and its caption is left as it was.
            EnableButton( true, string.Empty );
        }
    }

    private void SignIn()
    {
        m_blockOverlay.OpenPanel();
        // The query is assigned with "=", so it replaces any earlier one, and it is set before
        // SignIn so it is in place if the cloud manager finds a conflict.
        Singleton<SaveDataManager>.Instance.CloudManager.OverrideQuery = () =>
        {
            m_blockOverlay.ClosePanel();
            GooglePlayDataOverridePopup.ShowPopup();
        };

        Singleton<GameServicesConnectionManager>.Instance.SignIn();
    }

    private bool IsConnected()
    {
        return Singleton<GameServicesConnectionManager>.Instance.IsConnected();
    }
}
