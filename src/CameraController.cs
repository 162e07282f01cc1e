/*
 * Moves an orthographic camera. The scroll wheel zooms towards the cursor and a right-button drag
 * pans, and the position is clamped so the view stays within minX..maxX and minY..maxY. Update
 * runs zoom, drag and clamp in that order, and zoom and drag also clamp after their own moves.
 * Position comes from this object's transform, but size and aspect come from Camera.main, so the
 * two agree only when the script sits on the main camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float zoomSpeed = 2f;
    public float minZoom = 2f;
    public float maxZoom = 20f;
    public float dragSpeed = 0.5f;
    
    public float minX = -10f;
    public float maxX = 10f;
    public float minY = -10f;
    public float maxY = 10f;

    private Camera cam;
    private Vector3 lastMousePosition;

    void Start()
    {
        cam = Camera.main;
    }

    void Update()
    {
        HandleZoom();
        HandleCameraDrag();
        ClampCameraPosition();
    }

    void HandleZoom()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0)
        {
            Vector3 mouseWorldPos = cam.ScreenToWorldPoint(Input.mousePosition);
            float oldZoom = cam.orthographicSize;
            // Scrolling up gives a positive value, which lowers orthographicSize and so zooms in.
            float newZoom = Mathf.Clamp(cam.orthographicSize - scroll * zoomSpeed, minZoom, maxZoom);
            float zoomFactor = newZoom / oldZoom;
            // Scales the offset from the cursor so the world point under it stays put. With the
            // camera at x 0, the cursor at x 4 and the size going from 10 to 5, the factor is 0.5
            // and the new x is 4 + (0 - 4) * 0.5 = 2.
            Vector3 newPosition = mouseWorldPos + (transform.position - mouseWorldPos) * zoomFactor;
            cam.orthographicSize = newZoom;
            transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
            ClampCameraPosition();
        }
    }

    void HandleCameraDrag()
    {
        if (Input.GetMouseButtonDown(1))
        {
            lastMousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            // Only the start point is recorded on the press frame, so the camera does not jump.
            return;
        }

        if (Input.GetMouseButton(1))
        {
            Vector3 currentMousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            Vector3 delta = lastMousePosition - currentMousePosition;
            transform.position += delta;
            // The point is read again after the move, because the same pixel now maps to a
            // different world point.
            lastMousePosition = cam.ScreenToWorldPoint(Input.mousePosition);
            ClampCameraPosition();
        }
    }

    void ClampCameraPosition()
    {
        float camHeight = cam.orthographicSize;
        float camWidth = cam.orthographicSize * cam.aspect;

        // Keeps the half-width of the view inside the bounds, and falls back to the centre when
        // the view is wider. For bounds -10..10 with a half-width of 4, x is held to -6..6. With a
        // half-width of 12, min(2, 0) = 0 and max(-2, 0) = 0, so x is pinned to 0.
        float clampedX = Mathf.Clamp(transform.position.x, Mathf.Min(minX + camWidth, (minX + maxX) / 2), Mathf.Max(maxX - camWidth, (minX + maxX) / 2));
        float clampedY = Mathf.Clamp(transform.position.y, Mathf.Min(minY + camHeight, (minY + maxY) / 2), Mathf.Max(maxY - camHeight, (minY + maxY) / 2));

        transform.position = new Vector3(clampedX, clampedY, transform.position.z);
    }
}
