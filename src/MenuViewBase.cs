using System;
using UnityEngine;

/// <summary>
/// A menu completes on Return: it hides itself and raises ViewCompleted with its own UIStates.
/// </summary>
public abstract class MenuViewBase : ViewBase
{
    public Action<UIStates> ViewCompleted;

    protected abstract UIStates State { get; }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            HideView();
            ViewCompleted?.Invoke(State);
        }
    }
}
