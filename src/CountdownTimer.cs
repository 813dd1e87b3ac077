/*
 * Holds the state of one named countdown: its id, total and remaining time, scope, an obsolete
 * flag, and callbacks that receive the id. Nothing here advances the countdown, so other code must
 * lower Remaining and invoke the callbacks.
 */
using UnityEngine;
using System;

public class CountdownTimer
{
    /// <summary>
    /// Id, Scope and both callbacks are fixed here, since their properties have no setters;
    /// percentCallback may stay null.
    /// </summary>
    public CountdownTimer(string id, float duration, CountdownScope scope, bool obsolete, Action<string> callback, Action<string, float> percentCallback = null)
    {
        this.id = id;
        this.duration = duration;
        // A new timer starts full: Remaining equals Duration until something lowers it.
        this.remaining = duration;
        this.scope = scope;
        this.obsolete = obsolete;
        this.callback = callback;
        this.percentCallback = percentCallback;
    }

    #region GETTER & SETTER METHODS
    public string Id
    {
        get
        {
            return id;
        }
    }

    public float Duration
    {
        get
        {
            return duration;
        }

        // Changing Duration later leaves Remaining as it was.
        set
        {
            duration = value;
        }
    }

    public float Remaining
    {
        get
        {
            return remaining;
        }

        set
        {
            remaining = value;
        }
    }

    public CountdownScope Scope
    {
        get
        {
            return scope;
        }
    }

    public bool Obsolete
    {
        get
        {
            return obsolete;
        }

        set
        {
            obsolete = value;
        }
    }

    public Action<string> Callback
    {
        get
        {
            return callback;
        }
    }

    public Action<string, float> PercentCallback
    {
        get
        {
            return percentCallback;
        }
    }
    #endregion

    private string id;
    private float duration;
    private float remaining;
    private CountdownScope scope;
    private bool obsolete;
    private Action<string> callback;
    private Action<string, float> percentCallback;
}
