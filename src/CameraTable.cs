/*
 * Turns left-mouse presses into calls on 2D colliders that implement Click, and sets the
 * orthographic camera size to suit the screen shape. Each LateUpdate raycasts at the pointer's
 * world position on press and on release. A release calls DoubleClick instead of ClickUp when the
 * same target was last released at most 0.3 seconds earlier, and it records the target and time
 * for the next check. Awake caches Camera.main and picks one of two serialized sizes.
 */
using UnityEngine;

public class CameraTable : MonoBehaviour
{
    Camera camera;
    Vector2 worldPoint;

    public interface Click
    {
        void ClickDown(bool _click = false);
        void ClickUp();
        void DoubleClick();
    }

    private RaycastHit2D hit;
    Click clickItem;
    Click previusClick;
    float lastClick;

    [SerializeField]
    float defaultOrthographicSize;

    float height;
    float width;
    float targetZoom;
    float defaultZoomOut;

    [SerializeField]
    float defaultAspect9_16;

    [SerializeField]
    float defaultAspect9_18;
    private void Awake()
    {
        camera = Camera.main;

        SetDefaultCameraZoom();
    }

    private void LateUpdate()
    {
        ChekMouse();
    }

    private void ChekMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            worldPoint = camera.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction makes the ray act as a point test, so it returns the collider under
            // the pointer, if any.
            hit = Physics2D.Raycast(worldPoint, Vector2.zero);
            if (hit.collider != null)
            {
                clickItem = hit.transform.GetComponent<Click>();
                if (clickItem != null)
                {
                    clickItem.ClickDown(true);
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            worldPoint = camera.ScreenToWorldPoint(Input.mousePosition);
            hit = Physics2D.Raycast(worldPoint, Vector2.zero);
            if (hit.collider != null)
            {
                clickItem = hit.transform.GetComponent<Click>();
                if (clickItem != null)
                {
                    // Example: releasing on target A at 5.0 s and again at 5.25 s gives a 0.25 s
                    // gap, so the second release calls DoubleClick.
                    if (previusClick == clickItem && Time.time - lastClick <= 0.3f)
                    {
                        clickItem.DoubleClick();
                    }
                    else
                    {
                        clickItem.ClickUp();
                    }
                    previusClick = clickItem;
                    lastClick = Time.time;
                }
            }
        }
    }

    void SetDefaultCameraZoom()
    {
        float screenRatio = Screen.height * 1.0f / Screen.width;
        // Picks whichever reference ratio, 16/9 or 2, the height-to-width ratio is closer to; a
        // 1080 by 2160 portrait screen gives 2.0 and uses defaultAspect9_18.
        if (Mathf.Abs(screenRatio - 1.7777778f) < Mathf.Abs(screenRatio - 2.0f))
        {
            //  16:9 screens
            Camera.main.orthographicSize = defaultAspect9_16;
        }
        else
        {
            // 18:9 screens
            Camera.main.orthographicSize = defaultAspect9_18;
        }
    }
}
