using UnityEngine;

/// <summary>
/// Must live on an object that survives scene loads so every pause, resume and quit is reported to
/// the analytics session.
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    private static UmengAndroidLifeCycleCallBack instance;

    // A copy from loading the scene again is destroyed, so each event is reported once.
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
