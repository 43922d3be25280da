/*
 * Caches the enemy's SpriteRenderer; all three effect methods have empty bodies and do nothing
 * when called.
 */
using UnityEngine;

public class EnemyView : MonoBehaviour
{
    private SpriteRenderer enemySprite;

    private void Awake()
    {
        enemySprite = GetComponent<SpriteRenderer>();
    }

    public void FadeInOutGlitchEffect()
    {
    }

    public void StunShakeEffect()
    {
    }

    public void SuckingEffect()
    {
    }
}
