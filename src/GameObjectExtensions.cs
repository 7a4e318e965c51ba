using System;
using System.Reflection;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Adds a new component of type T and copies toAdd's members onto it.
    /// </summary>
    public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
    {
        return go.AddComponent<T>().GetCopyOf(toAdd);
    }

    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
    {
        Type type = comp.GetType();
        // Exact runtime types must match, so a subclass source returns null.
        if (type != other.GetType()) return null; // type mis-match
        // DeclaredOnly skips members inherited from base classes.
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly;
        PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos) {
            if (pinfo.CanWrite) {
                try {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch { } // In case of NotImplementedException being thrown. For some reason specifying that exception didn't seem to catch it, so I didn't catch anything specific.
            }
        }
        FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos) {
            // Plain assignment, so reference-type fields end up shared with the source.
            finfo.SetValue(comp, finfo.GetValue(other));
        }
        return comp as T;
    }
}
