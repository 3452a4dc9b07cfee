/*
 * Static helpers: one turns text such as "(x, y, z)" into a Vector3, and two walk a GameObject's
 * descendants depth-first for an exact name through one shared recursive search, returning the
 * first match or collecting every match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GalaxyHunterUtils
{

    #region Convert String To Vec3
    /// <summary>
    /// Accepts the shape Vector3.ToString writes: "(1, 2.5, -3)" is trimmed to "1, 2.5, -3" and
    /// split into three parts that float.Parse reads, skipping their leading spaces; parts beyond
    /// the third are ignored and fewer than three throw.
    /// </summary>
    public static Vector3 ParseStrToVec3(string vecStr)
    {
        Vector3 temp = Vector3.zero;
        vecStr = vecStr.Trim("()".ToCharArray());
        string[] sArray = vecStr.Split(',');
        temp.x = float.Parse(sArray[0]); temp.y = float.Parse(sArray[1]); temp.z = float.Parse(sArray[2]);
        return temp;
    }
    #endregion
    #region Find GOs in child
    // Put GameObject on top from you want to search and than get the result.
    private static GameObject FindGOInChildren_r(GameObject go, string name, List<GameObject> allObj = null)
    {
        // With a list, each match is added and the walk goes on, so the method returns null and
        // the list holds all matches in pre-order; without one, the first match wins, a child
        // being checked before its own children. The root itself is never compared.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).gameObject.name == name)
            {
                if (allObj != null)
                {
                    allObj.Add(go.transform.GetChild(i).gameObject);
                }
                else
                {
                    return go.transform.GetChild(i).gameObject;
                }
            }
            if (go.transform.GetChild(i).childCount > 0)
            {
                GameObject result = FindGOInChildren_r(go.transform.GetChild(i).gameObject, name, allObj);
                if (result)
                {
                    return result;
                }
            }
        }
        return null;
    }

    public static GameObject FindGameObjectInChildren(GameObject root, string searchedName)
    {
        if (searchedName == string.Empty || root == null)
        {
            return null;
        }
        return FindGOInChildren_r(root, searchedName);
    }

    /// <summary>
    /// Returns an empty array when nothing matches, but null for an empty name or a null root.
    /// </summary>
    public static GameObject[] FindGameObjectsInChildren(GameObject root, string searchedName)
    {
        if (searchedName == string.Empty || root == null)
        {
            return null;
        }

        List<GameObject> allObj = new List<GameObject>();
        FindGOInChildren_r(root, searchedName, allObj);
        return allObj.ToArray();
    }
    #endregion
}
