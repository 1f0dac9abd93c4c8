/*
 * Loads a sprite from Resources by the asset's url in a coroutine that first waits one frame. It
 * then calls onSuccess with the sprite filled in, or onFail when nothing loads. The runner object
 * is made on first use of Instance and kept across scenes.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

// Loads assets from Resources on a later frame, as a download would arrive.
public class ResManager : MonoBehaviour
{
    public enum AssetType { Sprite }

    public class Asset
    {
        public string url;
        public AssetType type;
        public Sprite sprite;
    }

    private static ResManager _instance;
    public static ResManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ResManager").AddComponent<ResManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void LoadAsset(Asset asset, Action<Asset> onSuccess, Action<Asset> onFail)
    {
        // Returns at once; neither callback can run before the next frame.
        StartCoroutine(Load(asset, onSuccess, onFail));
    }

    IEnumerator Load(Asset asset, Action<Asset> onSuccess, Action<Asset> onFail)
    {
        yield return null;
        // Resources paths have no extension: "Image/Line/food/2.png" loads "Image/Line/food/2".
        asset.sprite = Resources.Load<Sprite>(Path.ChangeExtension(asset.url, null));
        if (asset.sprite != null)
        {
            onSuccess(asset);
        }
        else
        {
            onFail(asset);
        }
    }
}
