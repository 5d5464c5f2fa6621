/*
 * Boots the game for tests in a fresh world, then finds root objects and checks if UI paths are
 * visible. Boot must run first: it resets the engine host, seeds randomness, empties the game
 * assembly's static fields and singleton instances, then adds GameMain.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would, in a fresh world: the stand-in is reset and the game's
/// static state is emptied, as a new process would have it.
/// </summary>
public static class TestGame
{
    public static void Boot(int seed = 1)
    {
        EngineHost.Reset();
        UnityEngine.Random.InitState(seed);
        foreach (Type type in typeof(GameMain).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants, readonly, value-type and string fields are kept; lists and
                // dictionaries are cleared in place, so held references stay valid.
                if (field.IsLiteral || field.IsInitOnly || field.FieldType.IsValueType || field.FieldType == typeof(string))
                    continue;
                if (field.GetValue(null) is IList list)
                    list.Clear();
                else if (field.GetValue(null) is IDictionary dic)
                    dic.Clear();
                else
                    field.SetValue(null, null);
            }
            // Clears BaseSingle<T>.instance for each concrete class with a parameterless
            // constructor.
            if (type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                typeof(BaseSingle<>).MakeGenericType(type).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        new GameObject("GameMain").AddComponent<GameMain>();
    }

    public static Transform Root(string name)
    {
        // First throws if no root has this name.
        return EngineHost.Roots.First(go => go.name == name).transform;
    }

    public static bool Shows(string path)
    {
        Transform t = Root("UIRoot").Find(path);
        // A found path under an inactive ancestor counts as hidden.
        return t != null && t.gameObject.activeInHierarchy;
    }
}
