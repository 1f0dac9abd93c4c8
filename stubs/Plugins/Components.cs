// Stand-in for the 2D particle and layer scaler plug-ins (not available here): plain components.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;

    public void Play()
    {
    }
}

// Fits a 2D layer to the screen; the stand-in screen is always 1920x1080, so nothing to fit.
public class Native2DLayerScaler : MonoBehaviour
{
}
