/*
 * Adds Transform helpers that reset local placement and find children by name, plus a frustum test
 * for renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExtensionMethods
{
    public static void ResetTransformation(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = new Vector3(1, 1, 1);
    }
    
    /// <summary>
    /// Depth-first search that checks the node itself before its children in index order, returning
    /// the first match found and null when no descendant has the name.
    /// </summary>
    public static Transform Search(this Transform target, string name)
    {
        if (target.name == name)
        {
            return target;
        }
        
        for (int i = 0; i < target.childCount; i++)
        {
            Transform found = Search(target.GetChild(i), name);
            
            if (found != null)
            {
                return found;
            }
        }
        
        return null;
    }
    
    public static List<GameObject> GetAllChilds(this Transform target)
    {
        List<GameObject> list = new List<GameObject>();
        
        // Enumerating a Transform yields only its direct children, so grandchildren are left out
        // here and in GetChildByName.
        foreach (Transform t in target)
        {
            list.Add(t.gameObject);
        }
        
        return list;
    }
    
    public static GameObject GetChildByName(this Transform target, string pName)
    {
        foreach (Transform t in target)
        {
            if (t.gameObject.name == pName)
            {
                return t.gameObject;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// True when the renderer's bounds meet the camera's view frustum.
    /// </summary>
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        // The test uses the renderer's world-space bounding box, so it ignores occlusion and can
        // be true when only part of the box, not the mesh, is in view.
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}
