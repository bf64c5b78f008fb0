/*
 * Runs an Android runtime permission request through at most two system prompts and reports a
 * single Success or Fail through the callback given at construction. StartRequestProcess resolves
 * Success at once when every permission is already granted. Otherwise it subscribes a handler to
 * PermissionsManager's static completion event and requests the whole set. After a first denial, a
 * permission that may still show a rationale leads to the caller's popup and, once that popup is
 * dismissed, a second request; any other denial resolves Fail. ShowPopup is a static method that
 * matches the popup delegate, so callers can pass it as displayPopupMethod.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class AndroidInGamePermissionsRequest
{
	#region Const
	protected const string CONTINUE = "Menus/CONTINUE";
	#endregion

	#region Fields
	protected string m_popupTitleTerm = string.Empty;
	protected string m_popupDescriptionTerm = string.Empty;
	protected AN_Permission[] m_permissionsRequested;
	protected Action<RequestPermissionResult> m_onPermissionResolved;
	/// <summary>
	/// Receives a title term, a description term and a continuation; the popup has to invoke the
	/// continuation when dismissed, because that is the only thing that carries the flow on to the
	/// second request or to Fail.
	/// </summary>
	protected Action<string, string, Action> m_displayPopupMethod;
	#endregion

	#region Constructors
	public AndroidInGamePermissionsRequest (
		string popupTitleTerm,
		string popupDescriptionTerm,
		Action<RequestPermissionResult> onPermissionResolved,
		Action<string, string, Action> displayPopupMethod,
		params AN_Permission[] permissions
	)
	{
		// The params array is empty when no permission is passed; ArePermissionsGranted then
		// returns true and the request resolves Success without prompting.
		m_permissionsRequested = permissions;
		m_onPermissionResolved = onPermissionResolved;
		m_popupTitleTerm = popupTitleTerm;
		m_popupDescriptionTerm = popupDescriptionTerm;
		m_displayPopupMethod = displayPopupMethod;
	}
	#endregion

	#region Public methods
	public virtual void StartRequestProcess()
	{
		if ( ArePermissionsGranted() )
		{
			ResolvePermissions ( RequestPermissionResult.Success );
		}
		else
		{
			DoFirstRequest();
		}
	}

	public bool ArePermissionsGranted()
	{
		// Stops at the first permission that is not granted; an empty set counts as granted.
		foreach ( var permission in m_permissionsRequested )
		{
			//are already granted
			if ( !PermissionsManager.IsPermissionGranted ( permission ) )
			{
				return false;
			}
		}

		return true;
	}
	#endregion

	#region Private methods
	void DoFirstRequest()
	{
		// The handler is subscribed before the request is sent, so it is already in place when the
		// result arrives.
		PermissionsManager.ActionPermissionsRequestCompleted += HandleFirstRequestResult;
		PermissionsManager.Instance.RequestPermissions ( m_permissionsRequested );
	}

	void HandleFirstRequestResult ( AN_GrantPermissionsResult res )
	{
		// Unsubscribing first means later completion events, including the one from
		// DoSecondRequest, do not re-enter this handler.
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleFirstRequestResult;

		foreach ( var permission in m_permissionsRequested )
		{
			// Only the first denied permission decides the outcome. Example: A granted and B
			// denied with a rationale allowed leads to the popup, and then both A and B are
			// requested again.
			if ( !PermissionGranted ( permission, res.RequestedPermissionsState ) )
			{
				//the first time the request failed we want to check if the user denied it for winning time.
				if ( PermissionsManager.ShouldShowRequestPermission ( permission ) )
				{
					m_displayPopupMethod ( m_popupTitleTerm, m_popupDescriptionTerm, DoSecondRequest );
				}
				else
				{
					//failed already second time. Stop asking and resolve as failed
					ResolvePermissions ( RequestPermissionResult.Fail );
				}
				return;
			}
		}
		ResolvePermissions ( RequestPermissionResult.Success );
	}

	protected void DoSecondRequest()
	{
		PermissionsManager.ActionPermissionsRequestCompleted += HandleSecondRequestResult;
		PermissionsManager.Instance.RequestPermissions ( m_permissionsRequested );
	}

	void HandleSecondRequestResult ( AN_GrantPermissionsResult res )
	{
		// The second round allows no further retry: any permission still not granted resolves
		// Fail.
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleSecondRequestResult;

		foreach ( var permission in m_permissionsRequested )
		{
			if ( !PermissionGranted ( permission, res.RequestedPermissionsState ) )
			{
				ResolvePermissions ( RequestPermissionResult.Fail );
				return;
			}
		}
		ResolvePermissions ( RequestPermissionResult.Success );
	}

	bool PermissionGranted ( AN_Permission permission, Dictionary<AN_Permission, AN_PermissionState> results )
	{
		// A permission missing from the result dictionary counts as not granted, just like an
		// explicit denial.
		return results.ContainsKey ( permission ) && results[permission] == AN_PermissionState.PERMISSION_GRANTED;
	}

	/// <summary>
	/// Logs every requested permission and the result, then invokes the resolve callback, which
	/// must not be null.
	/// </summary>
	protected void ResolvePermissions ( RequestPermissionResult result )
	{
		var msg = "Resolve Permissions { ";
		foreach ( var perm in m_permissionsRequested )
		{
			msg += perm + " ";
		}
		msg += "} resolved with " + result;
		Debug.Log ( msg );
		m_onPermissionResolved ( result );
	}

	/// <summary>
	/// Translates both terms plus the CONTINUE term and sends a one-button popup message with no
	/// sender and zero delay; onAcceptPressed runs when that button is pressed.
	/// </summary>
	public static void ShowPopup ( string titleTerm, string descriptionTerm, Action onAcceptPressed )
	{
		var data = new PopupData (
			LocalizationManager.GetTermTranslation ( titleTerm ),
			LocalizationManager.GetTermTranslation ( descriptionTerm ),
			LocalizationManager.GetTermTranslation ( CONTINUE ),
			onAcceptPressed
		);
		com.ootii.Messages.MessageDispatcher.SendMessage ( null, "MAP__SHOW_POPUP_ONE_BUTTON", data, 0f );
	}
	#endregion

	#region Enum
	public enum RequestPermissionResult
	{
		Success,
		Fail,
	}
	#endregion
}
