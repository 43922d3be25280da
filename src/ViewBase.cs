using UnityEngine;

/// <summary>
/// A screen that is shown and hidden with its GameObject.
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called each time the view is shown; these views have nothing to prepare.
    /// </summary>
    public void Initialize()
    {
    }
}
