using UnityEngine;

/// <summary>
/// The finger's swipe in play: the pointers follow it, and a release after a swipe is a slice.
/// </summary>
public class Slicer : MonoBehaviour
{
    /// <summary>
    /// A shorter swipe, in world units, is a tap and cuts nothing.
    /// </summary>
    private const float minSwipe = 0.5f;
    private Vector2 start, current;

    void Update()
    {
        GameUI ui = GameController.Instance.ui;
        if (!ui.canPress)
        {
            return;
        }
        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            start = point;
        }
        if (Input.GetMouseButton(0))
        {
            current = point;
            ui.UpdatePointer(start, current);
        }
        if (Input.GetMouseButtonUp(0) && (current - start).magnitude >= minSwipe)
        {
            GameController.Instance.DoSlice();
        }
    }
}
