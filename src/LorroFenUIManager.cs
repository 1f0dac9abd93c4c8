/*
 * Each Show method loads its page prefab on first use, instantiates a new copy, parents it under
 * the given canvas and sizes it to its anchors. A null canvas makes the method do nothing. Nothing
 * tracks pages already shown, so each call adds another copy. The shop variants also return the
 * new object, or null, and leave its name and anchored position as instantiated. GameData calls
 * ShowLorroFenEvalute for the timed rating prompt.
 */
using UnityEngine;

/// <summary>
/// Opens shared UI pages from prefabs under Resources/Lorrofen. Each prefab is loaded once and
/// cached in a static field, so later calls only instantiate it.
/// </summary>
public class LorroFenUIManager : MonoBehaviour {

    private static LorroFenUIManager _instance;
    public static LorroFenUIManager instance
    {
        get
        {
            // Compared as a plain reference: an object made with new counts as null to the engine.
            if (ReferenceEquals(_instance, null))
            {
                _instance = new LorroFenUIManager();
            }
            return _instance;
        }
    }

    public void ShowExchangePage(Transform canvas)
    {
        if (canvas != null)
        {
            // If the resource is missing, the field stays null, the load is tried again on the
            // next call, and Instantiate fails.
            if (ExchangePrefab == null)
                ExchangePrefab = Resources.Load("Lorrofen/UI_Exchange") as GameObject;
            GameObject g = GameObject.Instantiate(ExchangePrefab);
            g.name = "UI_Exchange";
            // Activated so that a prefab saved inactive still shows.
            g.SetActive(true);
            // SetParent keeps the world transform, so the local scale is reset to one afterwards
            // to cancel the canvas scale.
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // Zero offsets make the rect match its anchors, so a prefab with stretched anchors
            // fills the canvas.
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }


    static GameObject ExchangePrefab;
    public void ShowAboutPage(Transform canvas)
    {
        if (canvas != null)
        {
            // Each prefab has its own cache field, filled only by its own method.
            if (AboutPagePrefab == null)
                AboutPagePrefab = Resources.Load("Lorrofen/UI_AboutUs") as GameObject;
            GameObject g = GameObject.Instantiate(AboutPagePrefab);
            g.name = "AboutUs";
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    static GameObject AboutPagePrefab;
    public void ShowADPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ADshowPrefab == null)
                ADshowPrefab = Resources.Load("Lorrofen/UI_ADtip") as GameObject;
            GameObject g = GameObject.Instantiate(ADshowPrefab);
            g.name = "ADTip";
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    static GameObject ADshowPrefab;
    public void ShowUnlockPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (unlockPrefab == null)
                unlockPrefab = Resources.Load("Lorrofen/evaluteUnlock") as GameObject;
            GameObject g = GameObject.Instantiate(unlockPrefab);
            g.name = "evaluteUnlock";
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    static GameObject unlockPrefab;
    /// <summary>
    /// Returns the new shop page so the caller can set it up, or null when canvas is null.
    /// </summary>
    public GameObject ShowShop1(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop1Prefab == null)
                shop1Prefab = Resources.Load("Lorrofen/UI_shop1") as GameObject;
            GameObject g = GameObject.Instantiate(shop1Prefab);
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            // Only the offsets are zeroed; anchoredPosition3D keeps its instantiated value.
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return g;
        }
        return null;
    }

    static GameObject shop1Prefab;
    public GameObject ShowShop2(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop2Prefab == null)
                shop2Prefab = Resources.Load("Lorrofen/UI_shop2") as GameObject;
            // Same steps as ShowShop1, using its own cached prefab.
            GameObject g = GameObject.Instantiate(shop2Prefab);
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return g;
        }
        return null;
    }

    static GameObject shop2Prefab;
    public GameObject ShowShop3(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop3Prefab == null)
                shop3Prefab = Resources.Load("Lorrofen/UI_shop3") as GameObject;
            GameObject g = GameObject.Instantiate(shop3Prefab);
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return g;
        }
        return null;
    }

    static GameObject shop3Prefab;
    public void ShowLorroFenEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (EvaluteLorroFenPrefab == null)
                EvaluteLorroFenPrefab = Resources.Load("Lorrofen/UI_EvalutePage") as GameObject;
            GameObject g = GameObject.Instantiate(EvaluteLorroFenPrefab);
            g.name = "Evalute";
            g.SetActive(true);
            g.transform.SetParent(canvas);
            g.transform.localScale = Vector3.one;
            g.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            g.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            g.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }
    /// <summary>
    /// Static like the other prefab fields, so the caches outlive whichever instance the instance
    /// property creates.
    /// </summary>
    static GameObject EvaluteLorroFenPrefab;
}
