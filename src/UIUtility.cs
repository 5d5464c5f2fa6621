using UnityEngine;

public static class UIUtility
{
    /// <summary>
    /// The component T of the child at the path childName ("a/b") under parent, or null.
    /// </summary>
    public static T GetComponentByChild<T>(this Transform parent, string childName) where T : Component
    {
        Transform child = parent.Find(childName);
        return child == null ? null : child.GetComponent<T>();
    }
}
