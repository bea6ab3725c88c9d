/*
 * Adds a Transform extension that searches all descendants depth-first, checking each child before
 * its subtree, and returns the first exact name match or null.
 */
using UnityEngine;

public static class CustomExtendMethod
{
    public static Transform GetChildByName(this Transform parent, string childName)
    {
        for(int i=0;i<parent.childCount;i++)
        {
            Transform child = parent.GetChild(i);

            if (child.name == childName)
                return child;

            Transform childChild = child.GetChildByName(childName);
            if (childChild != null)
                return childChild;
        }
        return null;
    }
}
