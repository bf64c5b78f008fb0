// Stand-in for the Android permissions service of the SA package (a device). The player's answers are
// set by the host: PlayerGrants says whether the next permission dialog is accepted, and
// RationaleAllowed whether Android still lets the game explain itself after a denial.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AN_Permission { GET_ACCOUNTS }

public enum AN_PermissionState { PERMISSION_GRANTED, PERMISSION_DENIED }

public class AN_GrantPermissionsResult
{
    public Dictionary<AN_Permission, AN_PermissionState> RequestedPermissionsState = new Dictionary<AN_Permission, AN_PermissionState>();
}

public class PermissionsManager
{
    static readonly HashSet<AN_Permission> s_granted = new HashSet<AN_Permission>();
    static readonly HashSet<AN_Permission> s_denied = new HashSet<AN_Permission>();
    static PermissionsManager s_instance;

    /// <summary>The player's answers to the next dialogs, in order; when empty the player grants.</summary>
    public static readonly Queue<bool> PlayerAnswers = new Queue<bool>();
    public static bool RationaleAllowed = true;

    static PermissionsManager()
    {
        EngineLoop.PackageReset += () =>
        {
            s_granted.Clear(); s_denied.Clear(); PlayerAnswers.Clear(); RationaleAllowed = true;
            ActionPermissionsRequestCompleted = null;
        };
    }

    public static PermissionsManager Instance { get { return s_instance ?? (s_instance = new PermissionsManager()); } }

    public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;

    public static bool IsPermissionGranted(AN_Permission permission) { return s_granted.Contains(permission); }

    public static bool ShouldShowRequestPermission(AN_Permission permission)
    {
        return s_denied.Contains(permission) && RationaleAllowed && !s_granted.Contains(permission);
    }

    /// <summary>Shows the system dialog; the answer arrives on a later frame.</summary>
    public void RequestPermissions(params AN_Permission[] permissions)
    {
        Debug.Log("[device] permission dialog: " + string.Join(", ", permissions));
        bool grants = PlayerAnswers.Count == 0 || PlayerAnswers.Dequeue();
        EngineLoop.After(0.5f, () =>
        {
            var result = new AN_GrantPermissionsResult();
            foreach (AN_Permission p in permissions)
            {
                if (grants) s_granted.Add(p); else s_denied.Add(p);
                result.RequestedPermissionsState[p] = s_granted.Contains(p) ? AN_PermissionState.PERMISSION_GRANTED : AN_PermissionState.PERMISSION_DENIED;
            }
            Debug.Log("[device] permission " + (grants ? "granted" : "denied"));
            ActionPermissionsRequestCompleted?.Invoke(result);
        });
    }
}
