/*
 * Scales the object uniformly from a slider: value 0 gives scale 1, and value 1 gives scale 9.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScribleTexturePart : MonoBehaviour {
    void Start () {
        
    }
	
	void Update () {
        
    }

    public void OnSliderAction(Slider slider)
    {
        transform.localScale = Vector3.one + new Vector3(slider.value ,slider.value ,slider.value) * 8 ;
    }
}
