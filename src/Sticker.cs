/*
 * Keeps a flag marking the sticker as in the pattern, set again to true at Start.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 单个图标
/// </summary>
public class Sticker : MonoBehaviour {
    public bool isInPattern = true;
    void Start () {
        isInPattern = true;
    }
	
	void Update () {
		
	}
}
