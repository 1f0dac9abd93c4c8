// Stand-in for the ad, billing, rating, share and "more games" services (not available here).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ADManager
{
    public static readonly ADManager instance = new ADManager();

    // Ads are shown until the full version is bought.
    public bool IncludeAd()
    {
        return !IapManager.instance.IsPurchased(IapManager.FullVersionId);
    }

    public bool HasRewardAd(string place)
    {
        return false;
    }

    public void showRewardAd(string place)
    {
        Engine.Print("showRewardAd: " + place);
    }

    public void showInterstital(string place)
    {
        Engine.Print("showInterstital: " + place);
    }
}

// Billing answers unpaid: only MarkPurchased (tests) makes a product bought.
public class IapManager
{
    public const string FullVersionId = "IAPID_FullVersion";
    public static readonly IapManager instance = new IapManager();
    readonly HashSet<string> purchased = new HashSet<string>();
    readonly HashSet<string> switchesOn = new HashSet<string>();

    public void CheckIAP()
    {
        Engine.Print("CheckIAP");
    }

    public void Restore()
    {
        Engine.Print("Restore");
    }

    // Remote switches: all off; only SetSwitch (tests) turns one on.
    public bool SwitchState(string name)
    {
        return switchesOn.Contains(name);
    }

    public void SetSwitch(string name)
    {
        switchesOn.Add(name);
    }

    public void BuyProduct(string productId)
    {
        Engine.Print("BuyProduct: " + productId);
    }

    public bool IsPurchased(string productId)
    {
        return purchased.Contains(productId);
    }

    public void MarkPurchased(string productId)
    {
        purchased.Add(productId);
    }
}

public class AnalyAdapter
{
    internal const string StoreUrl = "market://details?id=com.example.drawing";
    static readonly AnalyAdapter instance = new AnalyAdapter();

    public static AnalyAdapter getInstance()
    {
        return instance;
    }

    // Opens the store's rating page.
    public void rateus()
    {
        Application.OpenURL(AnalyAdapter.StoreUrl);
    }
}

public class OpenWebPage
{
    public static readonly OpenWebPage instance = new OpenWebPage();

    // The device's share sheet: the picture is left as a file.
    public void ShareToAll(string text, byte[] png)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "share.png");
        File.WriteAllBytes(path, png);
        Engine.Print("ShareToAll: " + path);
    }

    public void OpenEvaluationAppstore()
    {
        Application.OpenURL(AnalyAdapter.StoreUrl);
    }
}

// The "more games" list comes from the maker's server, which can't be had.
public class moreInfo
{
    public static readonly moreInfo instance = new moreInfo();
    public bool isFinishUpdate;
}
