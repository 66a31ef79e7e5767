/*
 * Wraps Windows registry access for settings, reading and writing string values under the current
 * user, default user and local machine hives. The root key names used by GetKey, SetKey and
 * GetLocalMachineKey are static and settable, so every caller shares them; the base key name is
 * fixed. Reads go through GetValue and creating writes through SetValue, while SetKey writes only
 * into a key that already exists.
 */
namespace BraviVia.PMC.PMCSettingsManager {
using System;
using Microsoft.Win32;
using System.Security.AccessControl;

public class RegistryAccess
{
    private static string pcleRootKeyName = "Software\\Elreno Systems";
    /// <summary>
    /// Used by GetKey, GetAllUsersKey, SetKey and so by SetUserBaseKey; changing it redirects all
    /// of them process-wide.
    /// </summary>
    private static string rootKeyName = "Software\\Elreno Systems\\MediaCenter";

    /// <summary>
    /// Readonly, so the base-key methods keep this path even when RootKeyName is changed.
    /// </summary>
    private static readonly string pclBaseRootKeyName =
        "Software\\Elreno Systems\\MediaCenter";

    private static readonly string runBaseKey =
        "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

    private RegistryAccess()
    { }

    public static string PcleRootKeyName {
        get { return pcleRootKeyName; }
        set { pcleRootKeyName = value; }
    }

    public static string RootKeyName {
        get { return rootKeyName; }
        set { rootKeyName = value; }
    }

    /// <summary>
    /// Opens the subkey read-only. Returns defValue only when the subkey is missing; when the
    /// subkey exists but the value does not, it returns null, and any stored value is returned
    /// through ToString.
    /// </summary>
    public static string GetValue(
        RegistryKey rootKey, string keyName, string valueName, string defValue)
    {
        RegistryKey subKey = rootKey.OpenSubKey(keyName);
        if (subKey != null) {
            object val = subKey.GetValue(valueName);
            subKey.Close();
            if (val != null) {
                return val.ToString();
            }
            else {
                return null;
            }
        }
        else {
            return defValue;
        }
    }

    public static string GetKey(string aKeyName)
    {
        return GetValue(Registry.CurrentUser, RootKeyName, aKeyName, null);
    }

    /// <summary>
    /// Reads from the default user profile under HKEY_USERS rather than the current user.
    /// </summary>
    public static string GetAllUsersKey(string aKeyName)
    {
        return GetValue(
            Registry.Users, ".Default\\" + RootKeyName, aKeyName, null);
    }

    public static string GetLocalMachineKey(string aKeyName)
    {

        return GetValue(Registry.LocalMachine, PcleRootKeyName, aKeyName, null);
    }

    public static string GetLocalMachineBaseKey(string aKeyName)
    {
        return
            GetValue(
                Registry.LocalMachine,
                pclBaseRootKeyName,
                aKeyName,
                null);
    }

    public static string GetUserBaseKey(string aKeyName)
    {
        return
            GetValue(
                Registry.CurrentUser,
                pclBaseRootKeyName,
                aKeyName,
                null);
    }

    /// <summary>
    /// Goes through SetKey, which writes under the settable RootKeyName, so this reaches the base
    /// key only while RootKeyName keeps its initial value.
    /// </summary>
    public static bool SetUserBaseKey(string aKeyName, string aValue)
    {
        return SetKey(aKeyName, aValue);
    }

    /// <summary>
    /// CreateSubKey opens the key for writing and creates the path if absent, so this write does
    /// not depend on the key existing beforehand.
    /// </summary>
    public static void SetValue(
        RegistryKey rootKey,
        string keyName,
        string valueName,
        string value)
    {
        RegistryKey subKey = rootKey.CreateSubKey(keyName);
        if (subKey != null) {
            subKey.SetValue(valueName, value);
            subKey.Close();
        }
        
    }

    /// <summary>
    /// Writes under the current user's Run key, which Windows reads at logon to start the listed
    /// programs.
    /// </summary>
    public static void SetRunKey(string aKeyName, string aValue)
    {
        SetValue(Registry.CurrentUser, runBaseKey, aKeyName, aValue);
    }

    public static void SetLocaleMachineBaseKey(string aKeyName, string aValue)
    {
        SetValue(Registry.LocalMachine, pclBaseRootKeyName, aKeyName, aValue);
    }

    /// <summary>
    /// Unlike SetValue, opens the key writable without creating it, returning false when it is
    /// missing. Any exception from the write also yields false, and finally closes the key on both
    /// paths.
    /// </summary>
    public static bool SetKey(string aKeyName, string aValue)
    {
        RegistryKey subKey;

        subKey = Registry.CurrentUser.OpenSubKey(RootKeyName, true);
        if (subKey == null) {
            return false;
        }
        try {
            subKey.SetValue(aKeyName, aValue);
        }
        catch (Exception) {
            return false;
        }
        finally {
            subKey.Close();
        }
        return true;
    }
}
}
