// Stand-in for Unity's UnityScript runtime: the array and the late-bound calls of scripts converted from UnityScript.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityScript.Lang {

public class Array : List<object> {
    public int length { get { return Count; } }
}

public static class UnityRuntimeServices {
    public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

    // Calls the method of that name that takes these arguments.
    public static object Invoke(object target, string name, object[] args, Type scriptBaseType) {
        return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, target, args);
    }
}

}
