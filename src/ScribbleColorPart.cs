using UnityEngine;

public class ScribbleColorPart : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnSliderAction(UnityEngine.UI.Slider slider)
    {
        // The scale is 0.5 plus twice the slider value, so 0 gives 0.5 and 1 gives 2.5.
        transform.localScale = Vector3.one/2f + new Vector3(slider.value, slider.value, slider.value) * 2;
    }
}
