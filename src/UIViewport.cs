using UnityEngine;

/// <summary>
/// Unity's camera doesn't let you choose the viewport rectangle in pixels. This script, when attached to a
/// camera, lets you do this. It's a useful trick when you want to display something like a mini-map in a
/// corner of the screen, for example. And when the viewport rectangle is in pixels, you can safely resize it.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    /// <summary>
    /// Widget used to determine viewport pixel coordinates (optional).
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// Widget used to determine viewport pixel coordinates (optional).
    /// </summary>

    public Transform bottomRight;

    /// <summary>
    /// Full size of the camera when the viewport is at its maximum (1, 1) size.
    /// </summary>

    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        // The markers are projected through this camera, which falls back to the main camera.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Update the viewport rectangle(s).
    /// </summary>

    void LateUpdate ()
    {
        // Both markers are required, otherwise the viewport is left as is.
        if (topLeft != null && bottomRight != null)
        {
            var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            var br = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Converts marker pixels to normalized viewport units. For example, a 1000x500 screen
            // with tl (100,400) and br (300,100) gives (0.1, 0.2, 0.2, 0.6).
            var rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
            // Scaling the size by the viewport height keeps world units per pixel constant. With
            // fullSize 1 and height 0.6, the size is 0.6.
            var newSize = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != newSize) mCam.orthographicSize = newSize;
        }
       
    }
}
