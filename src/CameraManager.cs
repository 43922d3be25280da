using System;
using Cinemachine;
using System.Collections;
using MEC;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zooms, and shakes the Cinemachine camera in response to static events raised from gameplay code.
/// </summary>
public class CameraManager : MonoBehaviour
{
    [SerializeField]
    private float zoomInDistance = 5.0f;
    [SerializeField]
    private float zoomSpeed = 2.0f;

    public static event Action<bool> OnAttackModeChangedEvent;
    public static event Action OnShakeModeChangedEvent;
    public static event Action<bool> OnVacummingModeChangeEvent;

    [SerializeField]
    private CinemachineVirtualCamera virtualCamera;

    [SerializeField]
    private float vacummingShakeIntensity = 3.0f;
    [SerializeField]
    private float attackShakeIntensity = 5.0f;
    [SerializeField]
    private float shakeDuration = 0.1f;

    private float zoomOutDistance = 0;

    private CinemachineFramingTransposer framingTransposer;

    private CinemachineBasicMultiChannelPerlin cinemachinePerlin;

    private const float SHAKE_DELAY_TIME = 0.1f;
    private CoroutineHandle endDelayShakeCoroutine;
    private Coroutine shakeCoroutine;
    private bool isVacumming;

    private void Start()
    {
        cinemachinePerlin = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        framingTransposer = virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
        zoomOutDistance = framingTransposer.m_CameraDistance;
        // Converts the serialized offset into an absolute distance, e.g. base 10 and offset 5
        // gives a zoomed-in distance of 5.
        zoomInDistance = zoomOutDistance - zoomInDistance;
        // Subscribed in Start, so events raised before the first frame are missed.
        OnAttackModeChangedEvent += HandleAttackModeChanged;
        OnVacummingModeChangeEvent += HandleVacummingModeChanged;
        OnShakeModeChangedEvent += ShakeCameraManager;
    }

    /// <summary>
    /// Removes all three static subscriptions, so no handler runs on a destroyed manager.
    /// </summary>
    private void OnDestroy()
    {
        OnAttackModeChangedEvent -= HandleAttackModeChanged;
        OnVacummingModeChangeEvent -= HandleVacummingModeChanged;
        OnShakeModeChangedEvent -= ShakeCameraManager;
    }

    private void HandleAttackModeChanged(bool isAttacking)
    {
        // Stops a running zoom so two lerps never fight over the camera distance.
        StopAllCoroutines(); // Stop any ongoing coroutines to prevent conflicts.
        StartCoroutine(ChangeCameraDistance(isAttacking ? zoomInDistance : zoomOutDistance));
    }

    /// <summary>
    /// Waits SHAKE_DELAY_TIME before shaking; it runs on MEC, so StopAllCoroutines does not stop it.
    /// </summary>
    private IEnumerator<float> CheckShake()
    {
        for (float currentTime = SHAKE_DELAY_TIME; currentTime > 0; currentTime -= Time.deltaTime)
        {
            yield return Timing.WaitForOneFrame;
        }

        Debug.Log("Stun attack Terminado");
        Timing.KillCoroutines(endDelayShakeCoroutine);

        // Stops only an earlier shake, so a zoom in progress goes on to its target.
        if (shakeCoroutine != null)
        {
            StopCoroutine(shakeCoroutine);
        }
        shakeCoroutine = StartCoroutine(HandleCameraShake());
    }

    public void ShakeCameraManager()
    {
        endDelayShakeCoroutine = Timing.RunCoroutine(CheckShake());
    }

    private void HandleVacummingModeChanged(bool isVacumming)
    {
        this.isVacumming = isVacumming;
        if (isVacumming)
        {
            cinemachinePerlin.m_AmplitudeGain = vacummingShakeIntensity;
        }
        else
        {
            cinemachinePerlin.m_AmplitudeGain = 0.0f;
        }
    }

    /// <summary>
    /// Each frame time advances 6x, so a zoomSpeed of 2 completes in about 0.33 seconds.
    /// </summary>
    private IEnumerator ChangeCameraDistance(float targetDistance)
    {
        float startDistance = framingTransposer.m_CameraDistance;
        float elapsedTime = 0.0f;

        while (elapsedTime < zoomSpeed)
        {
            framingTransposer.m_CameraDistance = Mathf.Lerp(startDistance, targetDistance, elapsedTime / zoomSpeed);
            elapsedTime += Time.deltaTime * 6;
            yield return null;
        }

        // Snaps to the target because the loop exits before the lerp reaches t = 1.
        framingTransposer.m_CameraDistance = targetDistance;
    }

    private IEnumerator HandleCameraShake()
    {
        // Ensure the cinemachinePerlin reference is assigned.
        if (cinemachinePerlin == null)
        {
            yield return null;
        }

        // Apply the shake effect by modifying the amplitude gain.
        cinemachinePerlin.m_AmplitudeGain = attackShakeIntensity;

        // Wait for the specified shake duration.
        yield return new WaitForSeconds(shakeDuration);

        // Reset the amplitude gain to stop the shake effect, or back to the vacuum's shake.
        cinemachinePerlin.m_AmplitudeGain = isVacumming ? vacummingShakeIntensity : 0.0f;
    }

    public static void TriggerAttackMode(bool isAttacking)
    {
        OnAttackModeChangedEvent?.Invoke(isAttacking);
    }

    public static void TriggerVacummingMode(bool isVacumming)
    {
        OnVacummingModeChangeEvent?.Invoke(isVacumming);
    }

    public static void ShakeCamera()
    {
        OnShakeModeChangedEvent?.Invoke();
    }
}
