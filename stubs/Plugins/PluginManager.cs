// Stand-in for the store and ad plug-ins' callback objects (the native plug-ins are not available here).
using System;
using UnityEngine;

// The store plug-in's callbacks; nothing here raises them.
public class PluginManager : MonoBehaviour
{
    static PluginManager instance;
    public static PluginManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("PluginManager").AddComponent<PluginManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public Action OnRateusSuccedEvent;
    public Action<string> OnPurchaseSuccessEvent;
    public Action<string> OnRestoreSuccessEvent;
}

// The ad plug-in's callbacks; no ad network here, so nothing raises them.
public class PluginManagerAD : MonoBehaviour
{
    static PluginManagerAD instance;
    public static PluginManagerAD Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("PluginManagerAD").AddComponent<PluginManagerAD>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public Action<Transform> OnAdVideoRewardEvent;
    public Action<Transform> OnAdIntersitialRewardEvent;
    // The object the next reward is for.
    public Transform currentTrans;

    public void ShowBanner()
    {
        Engine.Print("ShowBanner");
    }
}
