using UnityEngine;
using UnityEngine.Events;

// Shows a sprite loaded through ResManager on this object's SpriteRenderer; onInited is raised once
// it is shown.
public class DynamicAsset : MonoBehaviour
{
    public UnityEvent onInited = new UnityEvent();
    private string m_url;

    public string url
    {
        get { return m_url; }
        set
        {
            m_url = value;
            ResManager.Instance.LoadAsset(CreateAsset(value, true), delegate (ResManager.Asset a)
            {
                GetComponent<SpriteRenderer>().sprite = a.sprite;
                onInited.Invoke();
            }, delegate (ResManager.Asset a)
            {
                Debug.LogWarning("load asset failed: " + a.url);
            });
        }
    }

    // ResManager always loads on a later frame, so isAsync changes nothing.
    public static ResManager.Asset CreateAsset(string url, bool isAsync)
    {
        return new ResManager.Asset { url = url, type = ResManager.AssetType.Sprite };
    }
}
