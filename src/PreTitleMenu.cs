/*
 * Shows a loading spinner, asks for the Android GET_ACCOUNTS permission, then loads the Title
 * scene in place of the current one. The scene load starts only after the permission request
 * resolves, whatever its result. If game services are still connecting at that point, the load
 * waits for either a sign-in success or a sign-in failure. In any other connection state, it loads
 * straight away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using Alvivik.GameServices;


public class PreTitleMenu : MonoBehaviour
{
    [SerializeField] private LoadingSpinner spinner = null;

    const string GET_ACCOUNTS_PERMISSION_TITLE = "Menus/GET_ACCOUNTS_PERMISSION_TITLE";
    const string GET_ACCOUNTS_PERMISSION_DESCRIPTION = "Menus/GET_ACCOUNTS_PERMISSION_DESCRIPTION";

    private void Start()
    {
        CreateOnScreenMessage();
        spinner.Show();

        FontFallbackSwap.Create();

        RequestPermissions();
    }

    private void InitializeGameServices()
    {
        // Only the Connecting state defers the load. Success and failure share one handler, so
        // either outcome moves on to the Title scene.
        if( GameServicesConnectionManager.Instance.GetState() == GameServicesConnectionState.ConnectionState.Connecting )
        {
            GameServicesConnectionManager.Instance.OnSignInSucceed += StartLoadLevelRoutine;
            GameServicesConnectionManager.Instance.OnSignInFailed += StartLoadLevelRoutine;
        }
        else
        {
            StartCoroutine( LoadTitleMenu() );
        }
    }
    private void StartLoadLevelRoutine()
    {
        // Both subscriptions are removed before loading so that a later sign-in event cannot start
        // a second scene load.
        GameServicesConnectionManager.Instance.OnSignInSucceed -= StartLoadLevelRoutine;
        GameServicesConnectionManager.Instance.OnSignInFailed -= StartLoadLevelRoutine;

        StartCoroutine( LoadTitleMenu() );
    }
    private IEnumerator LoadTitleMenu()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync( "Title", LoadSceneMode.Single );

        // The coroutine just polls once per frame until the load finishes; nothing follows it,
        // since Single mode unloads this scene.
        while( !async.isDone )
        {
            yield return new WaitForEndOfFrame();
        }
    }

    void RequestPermissions()
    {
        var request = new AndroidInGamePermissionsRequest(GET_ACCOUNTS_PERMISSION_TITLE, GET_ACCOUNTS_PERMISSION_DESCRIPTION, OnPermissionsResolved, AndroidInGamePermissionsRequest.ShowPopup, AN_Permission.GET_ACCOUNTS);
        request.StartRequestProcess();
    }
    /// <summary>
    /// The result is ignored, so a denied permission still continues to game services and the Title
    /// scene.
    /// </summary>
    void OnPermissionsResolved(AndroidInGamePermissionsRequest.RequestPermissionResult result)
    {
        InitializeGameServices();
    }

    private void CreateOnScreenMessage()
    {
    }
}
