/*
 * Turns mouse and touch input into XNA-style GestureSample records in a first-in, first-out list,
 * and drives ZoomScreenManager's zoom from two-finger pinches. Each Update first eases the
 * manager's zoom toward wantedZoom. updateGestures then counts fingers and decides whether tap
 * logic runs this frame. checkPinch moves wantedZoom while exactly two fingers are down, and
 * checkTapsGesture queues Hold, FreeDrag, DoubleTap, Tap or Flick samples unless a pinch is
 * active. The pinching flag is shared between these steps: checkPinch sets it and Update clears it
 * only once no finger remains, so their order matters.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

public class GesturesTracker : MonoBehaviour
{
    public float zoomScreenToWorldRatio = 0.5f;
    public float orbitScreenToWorldRatio = 0.5f;
    public float twistScreenToWorldRatio = 0.5f;

    private Vector3 orbitSpeed = Vector3.zero;

    /// <summary>
    /// Multiplier applied only to FreeDrag deltas; Hold, Tap, DoubleTap and Flick deltas are not
    /// scaled.
    /// </summary>
    public float deltaMUL = 1f;

    /// <summary>
    /// Cached instance returned by Self.
    /// </summary>
    protected static GesturesTracker _self;

    /// <summary>
    /// Finger separation on the first frame of a pinch; each pinchDelta is measured from this
    /// baseline rather than from the previous frame.
    /// </summary>
    private float firstDistance = 0;
    private float twistSpeed = 0;
    /// <summary>
    /// Set by checkPinch and cleared in Update when fingersOnScreen reaches 0; while it is true,
    /// checkTapsGesture returns at once.
    /// </summary>
    private bool pinching = false;
    private float distWeight = 0;
    /// <summary>
    /// Smoothed zoom that Update writes into ZoomScreenManager.zoom every frame.
    /// </summary>
    private float currentZoom = 1f;
    private float zoomDistance = 0;
    private float zoomSpeed = 0;
    /// <summary>
    /// Velocity that SmoothDamp reads and updates through ref, so it must persist between frames.
    /// </summary>
    private float vel = 0;
    private float pinchDelta = 0;
    /// <summary>
    /// Separation at the last frame on which it changed; used only to give pinchDelta its sign.
    /// </summary>
    public float oldDist = 0f;


    public static GesturesTracker Self
    {
        get
        {
            // The scene search runs on first access and again on every access while no instance is
            // found; once one is found it is cached.
            if (_self == null)
            {
                _self = FindObjectOfType(typeof(GesturesTracker)) as GesturesTracker;
            }
            return _self;
        }
    }

    #region Gestures handling

    /// <summary>
    /// Samples are appended at the end and read from index 0, so they come out in the order they
    /// were detected.
    /// </summary>
    private List<GestureSample> gestureQueue = new List<GestureSample>();

    public bool gestureAvailable()
    {
        return gestureQueue.Count > 0;
    }

    /// <summary>
    /// The oldest sample is removed and returned; on an empty queue the List indexer throws
    /// ArgumentOutOfRangeException, so callers check gestureAvailable first.
    /// </summary>
    public GestureSample getGesture()
    {

        GestureSample sample = gestureQueue[0];
        gestureQueue.RemoveAt(0);
        return sample;
    }

    public void flushGestures()
    {
        gestureQueue.Clear();
    }


  

    /// <summary>
    /// True only on the frame in which mouse button 0 went down.
    /// </summary>
    private bool mouseDown = false;
    private bool mouseMoved = false;


    public void updateGestures()
    {
        mouseDown = Input.GetMouseButtonDown(0);
        // Compared with last frame's position, which is replaced right after, so this means "moved
        // since the previous call".
        mouseMoved = (Input.mousePosition != oldMousePosition);
        oldMousePosition = Input.mousePosition;

        fingersOnScreen = 0;
        fingersReleased = 0;
        checkTaps = false;

        // A touch that is Canceled or Ended counts as released; any other phase counts as on
        // screen.
        foreach (UnityEngine.Touch t in Input.touches)
        {
            if ((t.phase != TouchPhase.Canceled) && (t.phase != TouchPhase.Ended))
            {
                fingersOnScreen++;
            }
            if ((t.phase == TouchPhase.Canceled) || (t.phase == TouchPhase.Ended))
            {
                fingersReleased++;
            }
        }

        // Tap logic runs with one finger down, with no fingers left after exactly one release, or
        // whenever mouse button 0 is held, pressed or released. For example, two fingers down with
        // no mouse button leaves checkTaps false, so pinches never produce taps or drags.
        if (fingersOnScreen == 1 || (fingersOnScreen == 0 && fingersReleased == 1) || (((fingersOnScreen == 0 && Input.GetMouseButton(0))) || mouseDown || (Input.GetMouseButtonUp(0))))
        {
            checkTaps = true;
        }
        else
        {
            checkTaps = false;
        }
    }

    /// <summary>
    /// Seconds after a press within which a release still counts as a Tap.
    /// </summary>
    public float tapTimeGap = 0.3f;
    /// <summary>
    /// Seconds after a Tap within which the next tap becomes a DoubleTap.
    /// </summary>
    public float doubleTapTimeGap = 1f;
    /// <summary>
    /// Seconds a press must last without movement before a Hold is queued.
    /// </summary>
    public float holdTimeGap = 1f;

    /// <summary>
    /// Each counter counts down by Time.deltaTime while its Recording flag is set; a counter of
    /// zero or less means that window has expired.
    /// </summary>
    protected float tapCounter = 0f;
    protected bool tapRecording = false;
    protected float doubleTapCounter = 0f;
    protected bool doubleTapRecording = false;
    protected float holdCounter = 0f;
    protected bool holdRecording = false;
    private int fingersOnScreen = 0;
    private int fingersReleased = 0;
    private bool checkTaps = false;


    Vector2 oldPosition = Vector2.zero;
    Vector3 oldMousePosition = Vector3.zero;

    public void checkTapsGesture()
    {
        if (pinching)
        {
            return;
        }

        Vector2 posNow;
        Vector3 posDif;
        Vector2 posDif2D;
        bool useTouch = false;

        float height = ZoomScreenManager.Self.screenWH.y;
        // The double-tap window keeps running on frames where checkTaps is false, so it also
        // expires between the two taps; the tap and hold timers advance only inside the checkTaps
        // block.
        if (doubleTapRecording)
        {
            doubleTapCounter -= Time.deltaTime;
        }

        if (checkTaps == true)
        {
            posNow = new Vector2();
            posDif = new Vector3();

            posDif2D = new Vector2();

            if (tapRecording)
            {
                tapCounter -= Time.deltaTime;
            }

            if (holdRecording)
            {
                holdCounter -= Time.deltaTime;
            }
            // With mouse input this default Touch is kept, so the phase tests below fall through
            // to their mouse conditions.
            UnityEngine.Touch t = new UnityEngine.Touch();

            if (Input.touches.Length > 0)
            {
                useTouch = true;
                t = Input.touches[0];
                // The first touch is preferred over the mouse, and screen positions are multiplied
                // by the current zoom.
                posNow = t.position * ZoomScreenManager.Self.zoom;
                posDif = posNow - oldPosition;
                posDif2D = new Vector2(posDif.x, posDif.y);
            }
            else
            {
                posNow = new Vector2(Input.mousePosition.x, Input.mousePosition.y) * ZoomScreenManager.Self.zoom;
                posDif = posNow - oldPosition;
                posDif2D = new Vector2(posDif.x, posDif.y);
            }

            // Stored so that next frame's posDif is the movement over one frame.
            oldPosition = posNow;

          
                

            // A new press starts the tap and hold timers and zeroes the delta, so the jump from
            // the pointer's previous location does not count as a drag or a flick.
            if (mouseDown || (useTouch && t.phase == TouchPhase.Began))
            {
                tapRecording = true;
                tapCounter = tapTimeGap;
                oldPosition = posNow;
                posDif = Vector2.zero;
                posDif2D = Vector2.zero;

                {
                    holdRecording = true;
                    holdCounter = holdTimeGap;
                }
            }
         

            // A Hold fires once when its timer runs out; the flag is cleared so it does not
            // repeat. Any movement clears it earlier, in the drag branch.
            if (holdRecording && holdCounter <= 0)
            {
                gestureQueue.Add(
                    new GestureSample(
                        GestureType.Hold,
                        TimeSpan.FromMilliseconds(Time.time * 1000f),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif2D.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif.y)
                        )
                    );
                holdRecording = false;
            }

            

            // A drag is queued on every frame with non-zero movement, with Y negated to match the
            // flipped screen Y. For example, posDif (3, 5) with deltaMUL 2 gives a Delta of (6,
            // -10).
            if ((t.phase == TouchPhase.Moved) || (mouseMoved))
            {
                if (posDif.magnitude > 0)
                {
                    holdRecording = false;
                    gestureQueue.Add(
                    new GestureSample(
                        GestureType.FreeDrag,
                        TimeSpan.FromMilliseconds(Time.time * 1000f),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, -posDif2D.y) * deltaMUL,
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, -posDif.y) * deltaMUL
                        )
                    );
                }
            }


            if (Input.GetMouseButtonUp(0) || t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
            {
                // A tap released inside the double-tap window takes priority over a plain tap and
                // returns early, so no Flick is checked on that frame.
                if (doubleTapRecording && doubleTapCounter >= 0f && tapCounter >= 0 && tapRecording)
                {
                    gestureQueue.Add(
                        new GestureSample(
                             GestureType.DoubleTap,
                             TimeSpan.FromMilliseconds(Time.time * 1000f),
                             new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                             new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                             new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif2D.y),
                             new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif.y)
                         )
                    );

                    tapRecording = false;
                    doubleTapRecording = false;
                    holdRecording = false;
                    return;
                }

                else
                if (tapCounter >= 0 && tapRecording)
                {
                    // With tapTimeGap 0.3, a press released after 0.2 s leaves tapCounter at 0.1,
                    // so a Tap is queued; after 0.4 s the counter is below zero and no Tap is
                    // queued.
                    gestureQueue.Add(
                        new GestureSample(
                            GestureType.Tap,
                            TimeSpan.FromMilliseconds(Time.time * 1000f),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif2D.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, posDif.y)
                            )
                        );

                    // Every single tap starts a new double-tap window.
                    doubleTapRecording = true;
                    doubleTapCounter = doubleTapTimeGap;
                    tapRecording = false;
                    holdRecording = false;
                    return;
                }
            }


            // A release with a last-frame movement of at least 4 scaled pixels counts as a flick,
            // its delta Y negated like a drag's. It is reached only when no tap was emitted this
            // frame.
            if (posDif.magnitude >= 4)
            {
                if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended || Input.GetMouseButtonUp(0))
                {
                    gestureQueue.Add(
                        new GestureSample(
                            GestureType.Flick,
                            TimeSpan.FromMilliseconds(Time.time * 1000f),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posNow.x, height - posNow.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, -posDif.y),
                            new Microsoft.Xna.Framework.Vector2(posDif2D.x, -posDif.y)
                            )
                            );

                    holdRecording = false;
                    tapRecording = false;
                    doubleTapRecording = false;


                }
            }
        }

    }
    #endregion


    /// <summary>
    /// Runs only while exactly two fingers are on screen, reading the first two entries of
    /// Input.touches.
    /// </summary>
    public void checkPinch() 

    {
        if (fingersOnScreen != 2)
        {
            return;
        }

        UnityEngine.Touch touch0 = Input.touches[0];
        UnityEngine.Touch touch1 = Input.touches[1];


        Vector3 pos0 = new Vector3(touch0.position.x, touch0.position.y, 0);
        Vector3 pos1 = new Vector3(touch1.position.x, touch1.position.y, 0);
        Vector3 delta0= new Vector3(touch0.deltaPosition.x, touch0.deltaPosition.y,0);
        Vector3 delta1 = new Vector3(touch1.deltaPosition.x, touch1.deltaPosition.y, 0);

        float dist = Vector3.Distance(pos0,pos1);
        // The first frame of a pinch records the baseline separation.
        if (!pinching)
        {
            firstDistance = dist;
            pinching = true;
        }


        // The size of pinchDelta is the total change since the pinch began, and its sign is this
        // frame's direction. For example, with firstDistance 200, oldDist 220 and dist 230, the
        // sign is +1 and pinchDelta is 30.
        if (dist != oldDist)
        {
            float sign = (dist - oldDist) < 0 ? -1:1;
            pinchDelta = Mathf.Abs(firstDistance - dist) * sign;
            oldDist = dist;
        }
        else
        {
            pinchDelta = 0;
        }


        if (pinching && pinchDelta != 0)
        {
            // Spreading the fingers lowers the zoom value. With pinchDelta 30 and deltaTime 0.02,
            // wantedZoom becomes zoom minus 0.12 before clamping to the near and far limits.
            ZoomScreenManager.Self.wantedZoom = ZoomScreenManager.Self.zoom - (pinchDelta) * Time.deltaTime * 0.2f;
            ZoomScreenManager.Self.wantedZoom = Mathf.Clamp(ZoomScreenManager.Self.wantedZoom,ZoomScreenManager.Self.zoomNearLimit,ZoomScreenManager.Self.zoomFarLimit);

            EvilLogger.log("Z:" + ZoomScreenManager.Self.zoom + " D: " + pinchDelta + " W: " + ZoomScreenManager.Self.wantedZoom + " P0: " + pos0 + " P1: " + pos1);
         }
    }


    void Update()
    {
        // SmoothDamp with a 0.1 s smoothing time eases the applied zoom toward the target that
        // checkPinch sets on earlier frames.
        currentZoom = Mathf.SmoothDamp(currentZoom, ZoomScreenManager.Self.wantedZoom, ref vel, 0.1f);
        ZoomScreenManager.Self.zoom = currentZoom;

        updateGestures();
        checkPinch();
        checkTapsGesture();

        // The pinch ends only when every finger has lifted, so lifting one of two fingers does not
        // resume tap handling until all are up.
        if (pinching && fingersOnScreen == 0)
        {
            pinching = false;
        }
    }
}
