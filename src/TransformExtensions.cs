using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every helper here walks the hierarchy with plain recursion, so the result lists a node's own
/// component before those of its children, depth first.
/// </summary>
public static class TransformExtensions {
    public static T[] GetAllComponentsInChildren<T>(this Transform parent)
        where T : Component
    {
        var list = new List<T>();

        // Add this transform's component.
        T comp = parent.GetComponent<T>();
        // Unity's bool conversion also treats a destroyed component as absent, so only live
        // components are collected.
        if (comp) { list.Add(comp); }

        // Iterate over each child.
        foreach (var child in parent.Cast<Transform>()) {

            // Add the components of this child and its descendants.
            list.AddRange(child.GetAllComponentsInChildren<T>());
        }

        // With no match anywhere the result is an empty array, never null.
        return list.ToArray();
    }

    public static T[] GetAllComponentsInChildren<T>(this Component comp)
        where T : Component
    { return comp.transform.GetAllComponentsInChildren<T>(); }

    public static T[] GetAllComponentsInChildren<T>(this GameObject go)
        where T : Component
    { return go.transform.GetAllComponentsInChildren<T>(); }

    /// <summary>
    /// Allows you to change the parent of this transform without affecting its local position and rotation.
    /// </summary>
    /// <returns>The child transform.</returns>
    /// <param name="child">Transform that we want to change the parent of.</param>
    /// <param name="parent">Transform of the new parent.</param>
    /// <param name="setScale">Whether or not to set the scale of the child the same.</param>
    public static Transform SetParent(this Transform child, Transform parent) { return child.SetParent(parent, false); }
    /// <summary>
    /// Only local position and rotation are restored after the parent changes; scale is restored
    /// only when setScale is true, and the one-argument overload passes false.
    /// </summary>
    public static Transform SetParent(this Transform child, Transform parent, bool setScale) {
        try {
            var oldPos  = child.localPosition;
            var oldRot  = child.localRotation;
            var oldScal = child.localScale;
            // Assigning parent keeps the world placement, so the local values change here and are
            // written back below.
            child.parent = parent;
            child.localPosition = oldPos;
            child.localRotation = oldRot;
            if (setScale) { child.localScale = oldScal; }
        }
        catch { }

        return child;
    }
}
