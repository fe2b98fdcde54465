/*
 * Pans and zooms a 2D board camera from touch input, kept inside a rectangle fitted around the
 * level. Level code calls ResetMinMax, then SetMinMax for each cell position, then SetPos to
 * centre the view. Each LateUpdate runs HandleTouch: one finger pans through PanCamera, which
 * clamps the position to the current bounds, and a two-finger pinch zooms through ZoomCamera.
 * WatchPos is a coroutine that glides the camera to a target.
 */
using System.Collections;
using UnityEngine;

public class CameraT : MonoBehaviour
{
    public float moveSpeed = 0.1f;
    /// <summary>
    /// min starts above max, so the first point given to SetMinMax replaces both bounds on each
    /// axis.
    /// </summary>
    public Vector2 min = new Vector2(100, 100);
    public Vector2 max = new Vector2(-100, -100);
    /// <summary>
    /// Copies of the starting bounds, taken in Awake, that ResetMinMax restores.
    /// </summary>
    Vector2 startMin, startMax;
    
    Vector3 prevPos = Vector3.zero;
    Vector3 nowPos = Vector3.zero;
    Vector3 difference = Vector3.zero;
    float clampedX, clampedY;
    Touch touch;

    public float panSpeed = 0.5f;
    public float zoomSpeedTouch = 0.1f;
    public float zoomSpeedMouse = 5f;

    public float minZoom = 2f;
    public float maxZoom = 15f;

    private Camera cam;
    private Vector3 lastPanPosition;
    /// <summary>
    /// Records the finger that began the pan, so a Moved phase pans only for that same finger.
    /// </summary>
    private int panFingerId;
    private bool isDragging = false;
    private Vector3 cashPos;
    private void Awake()
    {
        cam = Camera.main;
        startMin = min;
        startMax = max;
    }

    /// <summary>
    /// Puts back the initial bounds, so each level's cells set them afresh.
    /// </summary>
    public void ResetMinMax()
    {
        min = startMin;
        max = startMax;
    }

    /// <summary>
    /// Widens the bounds to include the point. For example, after (2,3) and then (-1,5), min is
    /// (-1,3) and max is (2,5).
    /// </summary>
    public void SetMinMax(Vector2 _pos)
    {
        if (_pos.x < min.x)
        {
            min.x = _pos.x;
        }
        if (_pos.y < min.y)
        {
            min.y = _pos.y;
        }
        if (_pos.x > max.x)
        {
            max.x = _pos.x;
        }
        if (_pos.y > max.y)
        {
            max.y = _pos.y;
        }
    }

    public void SetPos()
    {
        // Centres on the midpoint of the bounds and keeps the current z, so the camera's depth is
        // unchanged.
        transform.position = new Vector3(((this.min + this.max) / 2).x, ((this.min + this.max) / 2).y, transform.position.z);
    }
    /// <summary>
    /// Moves linearly from the current position to _pos over _time seconds, one step per frame. The
    /// z of _pos is replaced so only x and y change.
    /// </summary>
    public IEnumerator WatchPos(Vector3 _pos, float _time)
    {
        var start = transform.position;
        _pos.z = transform.position.z;
        for (float i = 0; i < _time; i += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, _pos, i / _time);
            yield return new WaitForEndOfFrame();
        }
        // Sets the exact target, because the loop stops before t reaches 1. If _time is zero or
        // less, the loop is skipped and the camera jumps straight there.
        transform.position = Vector3.Lerp(start, _pos, 1f);
    }

    void LateUpdate()
    {
        HandleTouch();
    }
    void HandleMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPanPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - lastPanPosition;
            PanCamera(delta);
            lastPanPosition = Input.mousePosition;
        }

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        ZoomCamera(scroll * zoomSpeedMouse, cam.ScreenToWorldPoint(Input.mousePosition));
    }

    void HandleTouch()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                lastPanPosition = touch.position;
                panFingerId = touch.fingerId;
            }
            else if (touch.fingerId == panFingerId && touch.phase == TouchPhase.Moved)
            {
                // The delta is in screen pixels since the last Moved frame.
                Vector3 delta = (Vector3)touch.position - lastPanPosition;
                PanCamera(delta);
                lastPanPosition = touch.position;
            }
        }
        else if (Input.touchCount == 2)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            Vector2 touch0PrevPos = touch0.position - touch0.deltaPosition;
            Vector2 touch1PrevPos = touch1.position - touch1.deltaPosition;

            float prevMagnitude = (touch0PrevPos - touch1PrevPos).magnitude;
            float currentMagnitude = (touch0.position - touch1.position).magnitude;

            // Positive when the fingers spread apart, which reduces the zoom value and zooms in.
            float difference = currentMagnitude - prevMagnitude;

            Vector2 zoomCenter = (touch0.position + touch1.position) / 2;
            ZoomCamera(difference * zoomSpeedTouch, cam.ScreenToWorldPoint(zoomCenter));
        }
    }

    void PanCamera(Vector3 delta)
    {
        // Negated so the view follows the finger. A delta.x of 100 with panSpeed 0.5 and a 0.02 s
        // frame moves the camera -1 unit.
        Vector3 translation = new Vector3(-delta.x * panSpeed * Time.deltaTime, -delta.y * panSpeed * Time.deltaTime, 0);
        cam.transform.Translate(translation, Space.World);
        cashPos = transform.position;
        // Clamps x and y to the bounds after the translation, so panning stops at the edges of the
        // level.
        cashPos.x = Mathf.Clamp(cashPos.x, min.x, max.x);
        cashPos.y = Mathf.Clamp(cashPos.y, min.y, max.y);
        transform.position = cashPos;
    }

    void ZoomCamera(float increment, Vector3 zoomCenter)
    {
        if (cam.orthographic)
        {
            // Orthographic size and field of view share the same 2–15 limits. For example, size 5
            // with increment 1 becomes 4.
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - increment, minZoom, maxZoom);
        }
        else
        {
            cam.fieldOfView = Mathf.Clamp(cam.fieldOfView - increment, minZoom, maxZoom);
        }
    }
}
