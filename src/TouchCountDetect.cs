using UnityEngine;

// Tells a pinch from a one-finger stroke: More from the moment a second finger touches until every
// finger is lifted.
public class TouchCountDetect : MonoBehaviour
{
    public enum TouchCount { One, More }

    private static TouchCountDetect _instance;
    public static TouchCountDetect Instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("TouchCountDetect").AddComponent<TouchCountDetect>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private TouchCount count = TouchCount.One;

    // The drawing scenes carry one, so a pinch is seen even while nothing asks.
    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        Detect();
    }

    // Read from the input each call too, so a query in the frame of the change is right.
    public TouchCount GetCount()
    {
        Detect();
        return count;
    }

    // Fingers lifted this frame are still listed, with phase Ended or Canceled.
    void Detect()
    {
        int down = 0;
        for (int i = 0; i < Input.touchCount; i++)
        {
            TouchPhase phase = Input.GetTouch(i).phase;
            if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled) down++;
        }
        if (down > 1)
        {
            count = TouchCount.More;
        }
        else if (down == 0)
        {
            count = TouchCount.One;
        }
    }
}
