using UnityEngine;

public class AllLockC : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        RefreLock();
    }
    /// <summary>
    /// Every direct child must carry a LockCon, or this throws.
    /// </summary>
    public void RefreLock()
    {
        foreach (Transform trans in transform)
        {
            trans.GetComponent<LockCon>().RefreshLock();
        }
    }
}
