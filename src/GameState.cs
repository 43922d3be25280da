/*
 * Base for states that GameManager enters and hears finish through StateFinalized.
 */
using System;
using MEC;
using UnityEngine;

public abstract class GameState : MonoBehaviour
{
    public Action<GameStates> StateFinalized;
    public abstract void EnterState();
    protected abstract void ExitState();
}
