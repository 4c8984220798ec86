/*
 * Holds the zoom of the game view. zoom is the factor from Unity screen pixels to game pixels:
 * input positions are multiplied by it and GUI text is divided by it, so the game sees a screen of
 * Screen.width * zoom by Screen.height * zoom pixels. GesturesTracker sets wantedZoom from a pinch,
 * clamped to zoomNearLimit..zoomFarLimit, and eases zoom toward it every frame.
 */
using UnityEngine;

public class ZoomScreenManager : MonoBehaviour
{
    /// <summary>
    /// The applied zoom: 1 shows one game pixel per screen pixel, below 1 zooms in, above 1 zooms
    /// out.
    /// </summary>
    public float zoom = 1f;

    /// <summary>
    /// The zoom that zoom eases toward.
    /// </summary>
    public float wantedZoom = 1f;

    /// <summary>
    /// The smallest zoom a pinch may ask for (closest view).
    /// </summary>
    public float zoomNearLimit = 0.5f;

    /// <summary>
    /// The largest zoom a pinch may ask for (farthest view).
    /// </summary>
    public float zoomFarLimit = 2f;

    /// <summary>
    /// The wanted zoom the scene starts with; LockZoom returns to it.
    /// </summary>
    protected float startZoom = 1f;

    protected static ZoomScreenManager _self;

    /// <summary>
    /// Lazily found in the scene on first access.
    /// </summary>
    public static ZoomScreenManager Self
    {
        get
        {
            if (_self == null)
            {
                _self = FindObjectOfType(typeof(ZoomScreenManager)) as ZoomScreenManager;
            }
            return _self;
        }
    }

    /// <summary>
    /// The screen size in game pixels at the current zoom, e.g. 1600 x 960 for an 800 x 480
    /// screen at zoom 2. Read on every access, so it follows the screen and the zoom.
    /// </summary>
    public Vector2 screenWH
    {
        get { return new Vector2(Screen.width * zoom, Screen.height * zoom); }
    }

    void Start()
    {
        // The scene sets its fields after the component is made, so its zoom is read here.
        startZoom = wantedZoom;
    }

    /// <summary>
    /// Brings the view back to the scene's starting zoom, for screens laid out unzoomed (the
    /// level select); zoom eases there as after a pinch.
    /// </summary>
    public void LockZoom()
    {
        wantedZoom = startZoom;
    }
}
