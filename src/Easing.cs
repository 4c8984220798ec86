/*
 * Eases a float from one value to another over a number of seconds. easeFloat starts it at once;
 * setOnEasingProgressFloat and setOnEasingComplete chain the callbacks. Every running easing is
 * advanced each frame by Time.deltaTime through a hidden "EasingUpdater" object, made on first
 * use (and again when a scene change has removed it, taking the easings of that scene with it).
 * The progress callback gets each new value, the last one being the target; the completion
 * callback runs once, right after it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The curve of an easing: Linear moves evenly, OutCubic starts fast and slows into the target.
/// </summary>
public enum EasingType
{
    Linear,
    OutCubic
}

public class Easing
{
    public delegate void OnEasingProgressFloat(Easing easing, float value);
    public delegate void OnEasingComplete();

    protected float from;
    protected float to;
    protected float duration;
    protected EasingType type;
    protected float elapsed;

    protected OnEasingProgressFloat onProgress;
    protected OnEasingComplete onComplete;

    protected Easing(float from, float to, float duration, EasingType type)
    {
        this.from = from;
        this.to = to;
        this.duration = duration;
        this.type = type;
    }

    /// <summary>
    /// Starts easing from "from" to "to" over duration seconds; the updater steps it from then on.
    /// </summary>
    public static Easing easeFloat(float from, float to, float duration, EasingType type)
    {
        Easing easing = new Easing(from, to, duration, type);
        EasingUpdater.Get().Add(easing);
        return easing;
    }

    public Easing setOnEasingProgressFloat(OnEasingProgressFloat callback)
    {
        onProgress = callback;
        return this;
    }

    public Easing setOnEasingComplete(OnEasingComplete callback)
    {
        onComplete = callback;
        return this;
    }

    /// <summary>
    /// Advances by deltaTime seconds and reports the new value; returns true once the easing has
    /// reached its end (a duration of 0 ends on the first step).
    /// </summary>
    internal bool Step(float deltaTime)
    {
        elapsed += deltaTime;
        float t = duration > 0 ? elapsed / duration : 1f;
        if (t > 1f)
        {
            t = 1f;
        }

        float curve = t;
        if (type == EasingType.OutCubic)
        {
            // 1 - (1 - t)^3: half-way in time is 87.5 % of the way.
            float rest = 1f - t;
            curve = 1f - rest * rest * rest;
        }

        if (onProgress != null)
        {
            onProgress(this, from + (to - from) * curve);
        }

        if (t < 1f)
        {
            return false;
        }

        if (onComplete != null)
        {
            onComplete();
        }
        return true;
    }
}

/// <summary>
/// The hidden object that steps every running easing once a frame.
/// </summary>
internal class EasingUpdater : MonoBehaviour
{
    public const string ObjectName = "EasingUpdater";

    protected List<Easing> running = new List<Easing>();

    /// <summary>
    /// The updater of the present scene, made when there is none.
    /// </summary>
    public static EasingUpdater Get()
    {
        GameObject go = GameObject.Find(ObjectName);
        if (go == null)
        {
            go = new GameObject(ObjectName);
            return go.AddComponent<EasingUpdater>();
        }
        return go.GetComponent<EasingUpdater>();
    }

    public void Add(Easing easing)
    {
        running.Add(easing);
    }

    void Update()
    {
        // Callbacks may start new easings; those wait for the next frame.
        List<Easing> stepping = new List<Easing>(running);
        foreach (Easing easing in stepping)
        {
            if (easing.Step(Time.deltaTime))
            {
                running.Remove(easing);
            }
        }
    }
}
