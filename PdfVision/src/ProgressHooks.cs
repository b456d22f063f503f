/*
 * Abstract base for progress hooks: subclasses supply SetEnabled and StartPass, and callers assign
 * OnValidate, which receives a jagged Cell grid and returns a bool, and OnComplete.
 */
using System;
using System.Collections;
using System.IO;

internal abstract class ProgressHooks
{
    public ValidateCallback OnValidate;

    public CompleteCallback OnComplete;

    public abstract void SetEnabled(bool enabled);

    /// <summary>
    /// Starts the pass that OnComplete ends.
    /// </summary>
    public abstract void StartPass();

    protected ProgressHooks()
    {
    }

    public delegate void CompleteCallback();

    public delegate bool ValidateCallback(Cell[][] cells);
}
