/*
 * Compares the version saved in the user profile with the app's version and logs whether the app
 * is newer. ProcessVersionControl checks both strings with a regex first. It calls IsVersionUpdate
 * only when both match. FormatVersion turns a string like "v1.0.1 (a)" into major, minor and patch
 * numbers for the comparison.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;



public class VersionControl :  MonoBehaviour
{
    /// <summary>
    /// Set to true at the end of ProcessVersionControl.
    /// </summary>
    private bool endVersionControl;

    public void Start()
    {
        ProcessVersionControl();
    }

    public void ProcessVersionControl()
    {
        string oldVersion = Manager.UserProfileManager.LastVersion;
        string newVersion = Manager.Version;     //App constant

        Debug.Log(oldVersion + " " + newVersion);

        // Both strings must pass the format check, because FormatVersion parses integers and would
        // throw on other input.
        if (CheckVersionFormat(oldVersion) && CheckVersionFormat(newVersion))
        {
            Debug.Log("IsVersionUpdate " + IsVersionUpdate(oldVersion, newVersion));
        }
        else
        {
            Debug.Log("format is incorrect in one of the version " + oldVersion + ", " + newVersion);
        }


        endVersionControl = true;
    }

    private bool CheckVersionFormat(string version)
    {
        // Matches "v", digits, any character, digits, any character, digits, a space and one
        // letter in parentheses, ignoring case; IsMatch also accepts the pattern anywhere inside a
        // longer string.
        string pattern = "(v\\d+.\\d+.\\d+ \\([a-z]\\))";
        Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);

        return reg.IsMatch(version);
    }

    //v1.0.1 (a)
    private List<int> FormatVersion(string version)
    {
        // For "v1.0.1 (a)", splitting on the space gives "v1.0.1" and splitting that on '.' gives
        // "v1", "0" and "1". Dropping the first character of the first part gives 1, 0, 1. Without
        // a space, nothing is split on '.'.
        List<int> versionList = new List<int>();

        string[] versionOnly = version.Split(' ');
        if (versionOnly.Length > 1)
            versionOnly = versionOnly[0].Split('.');//1.0.1

        for (int index = 0; index < versionOnly.Length; index++)
        {
            versionList.Add(int.Parse((index == 0) ? versionOnly[index].Substring(1) : versionOnly[index]));
        }

        return versionList;
    }

    /// <summary>
    /// Compares major, then minor, then patch numerically, so v1.2.0 to v1.10.0 counts as an update
    /// because 10 &gt; 2. Equal versions and downgrades return false, and the letter in parentheses
    /// is ignored.
    /// </summary>
    public bool IsVersionUpdate(string fromVersion, string toVersion)
    {
        List<int> fromVersionNumberObjects = FormatVersion(fromVersion);
        List<int> toVersionNumberObjects = FormatVersion(toVersion);

        if (toVersionNumberObjects[0] > fromVersionNumberObjects[0])
        {
            return true;
        }
        else if (toVersionNumberObjects[0] == fromVersionNumberObjects[0] && toVersionNumberObjects[1] > fromVersionNumberObjects[1])
        {
            Debug.Log("1");
            return true;
        }
        else if (toVersionNumberObjects[0] == fromVersionNumberObjects[0] && toVersionNumberObjects[1] == fromVersionNumberObjects[1] && toVersionNumberObjects[2] > fromVersionNumberObjects[2])
        {
            Debug.Log("2");
            return true;
        }

        return false;
    }
}
