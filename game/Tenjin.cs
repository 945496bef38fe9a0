/*
 * Keeps one Tenjin component per API key, creating it lazily on a hidden GameObject that survives
 * scene loads and is initialised with that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Tenjin
{
    public delegate void DeferredDeeplinkDelegate (Dictionary<string, string> deferredLinkData);

    static private Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey){
        // A repeated key returns the stored instance, so Init runs once per key.
        if (!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey));
        }
        return _instances[apiKey];
    }

    private static BaseTenjin createTenjin(string apiKey){
        var g = new GameObject("Tenjin");
        g.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSave | HideFlags.NotEditable;
        UnityEngine.Object.DontDestroyOnLoad(g);
        var instance = g.AddComponent<AndroidTenjin>();

        instance.Init(apiKey);

        return instance;
    }
}
