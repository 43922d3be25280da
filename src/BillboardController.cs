/*
 * Each LateUpdate copies the main camera's rotation onto the sprite found on this object or its
 * children, so the sprite keeps facing the camera.
 */
using UnityEngine;

public class BillboardController : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Camera mainCamera;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        mainCamera = Camera.main;
    }

    private void LateUpdate()
    {
        spriteRenderer.transform.rotation = mainCamera.transform.rotation;
    }
}
