using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Variant started after an earlier denial: it resolves Success when every permission has since been
/// granted; else it either shows the rationale popup and asks once more, or shows the "do not show"
/// popup and resolves as Fail once the popup is dismissed.
/// </summary>
public class AndroidInGamePermissionsRepeatRequest : AndroidInGamePermissionsRequest
{
	#region Fields
	string m_doNotShowPopupTitleTerm;
	string m_doNotShowPopupDescriptionTerm;
	#endregion

	#region Constructors
	public AndroidInGamePermissionsRepeatRequest (
		string popupTitleTerm,
		string popupDescriptionTerm,
		Action<RequestPermissionResult> onPermissionResolved,
		Action<string, string, Action> displayPopupMethod,
		string doNotShowPopupTitleTerm,
		string doNotShowPopupDescriptionTerm,
		params AN_Permission[] permissions
	) : base ( popupTitleTerm, popupDescriptionTerm, onPermissionResolved, displayPopupMethod, permissions )
	{
		m_doNotShowPopupTitleTerm = doNotShowPopupTitleTerm;
		m_doNotShowPopupDescriptionTerm = doNotShowPopupDescriptionTerm;
	}
	#endregion

	#region Public methods
	public override void StartRequestProcess()
	{
		if ( ArePermissionsGranted() )
		{
			ResolvePermissions ( RequestPermissionResult.Success );
		}
		else if ( ShouldRequestPermissionAgain() )
		{
			m_displayPopupMethod ( m_popupTitleTerm, m_popupDescriptionTerm, DoSecondRequest );
		}
		else
		{
			m_displayPopupMethod ( m_doNotShowPopupTitleTerm, m_doNotShowPopupDescriptionTerm, FailRequest );
		}
	}
	#endregion

	#region Private methods
	/// <summary>
	/// True only if every denied permission can still show a rationale. One denied permission
	/// without rationale makes this false at once, even if others could be asked again. With none
	/// denied it also returns false.
	/// </summary>
	bool ShouldRequestPermissionAgain()
	{
		bool shouldRequestAgain = false;
		foreach ( var permission in m_permissionsRequested )
		{
			if ( !PermissionsManager.IsPermissionGranted ( permission ) )
			{
				//is the fist time the user denied it. => Request on second time (using rationale)
				//otherwise give up
				if ( PermissionsManager.ShouldShowRequestPermission ( permission ) )
				{
					shouldRequestAgain = true;
				}
				else
				{
					return false;
				}
			}
		}

		return shouldRequestAgain;
	}

	/// <summary>
	/// Passed as the popup callback so the Fail result arrives only after the player dismisses the
	/// popup.
	/// </summary>
	void FailRequest()
	{
		ResolvePermissions ( RequestPermissionResult.Fail );
	}
	#endregion
}
