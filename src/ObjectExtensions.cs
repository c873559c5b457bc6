using UnityEngine;

public static class ObjectExtensions
{
    /// <summary>
    /// True for a missing reference and for a destroyed object alike.
    /// </summary>
    public static bool IsNull(this Object obj)
    {
        return obj == null;
    }
}
