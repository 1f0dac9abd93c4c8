using UnityEngine.EventSystems;

public static class InputUtil
{
    // True while the pointer is over a UI object, so the painters leave it alone.
    public static bool CheckMouseOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
