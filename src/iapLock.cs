using UnityEngine;
using UnityEngine.UI;

public class iapLock : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    

    /// <summary>
    /// Opens the shop page under the scene Canvas, passing this lock's transform as the second
    /// argument.
    /// </summary>
    public void adBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowShopPage(GameObject.Find("Canvas").transform, transform);
    }
}
