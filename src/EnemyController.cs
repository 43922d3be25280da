/*
 * Moves an enemy along a spline and lets the player's punch stun it. It also turns its anchor and
 * animator toward its motion each frame. ApplyStun pauses the spline, picks a duration and starts
 * an MEC countdown that ends in EndStunState, which resumes movement. SuckingState shows the stun
 * flag to the player's vacuum. The vacuum sets wasSucked, so when this stun ends the enemy becomes
 * unsuckable.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [Header("References")]
    public Animator animator;

    public float moveSpeed;
    public Transform rotationAnchor;
    public BoxCollider attackCollider;

    private SWS.splineMove enemyMovement;
    private EnemyView enemyView;

    //Stun Char Variables
    private int minStunValue = 5;

    private int maxStunValue = 10;
    protected CoroutineHandle stunCoroutine;
    private float stunDuration;
    private bool isStun;

    public bool wasSucked;
    public bool unsuckable;

    private Vector3 lastPosition;
    private Vector3 moveDirection;

    private void Awake()
    {
        enemyMovement = GetComponent<SWS.splineMove>();
        enemyView = GetComponentInChildren<EnemyView>();
        
        lastPosition = transform.position;
    }

    public void Initialize()
    {
        enemyMovement.StartMove();
    }

    /// <summary>
    /// Ignored while already stunned, so a second punch neither restarts the countdown nor replays
    /// the animation.
    /// </summary>
    public void ApplyStun()
    {
        if (!isStun)
        {
            isStun = true;

            if (animator != null)
            {
                animator.SetTrigger("StunStart");
            }

            enemyMovement.Pause();

            // With these two ints, Random.Range leaves out the maximum, so a stun lasts a whole 5
            // to 9 seconds.
            stunDuration = Random.Range(minStunValue, maxStunValue);           
            stunCoroutine = Timing.RunCoroutine(StunState());           
        }
    }

    /// <summary>
    /// True only while stunned; the player's TrySuck gains laugh only from enemies that return true
    /// here.
    /// </summary>
    public bool SuckingState()
    {
        return isStun;
    }

    //Corrutina StunChar
    private IEnumerator<float> StunState()
    {
        for (float currentTime = stunDuration; currentTime > 0; currentTime -= Time.deltaTime)
        {
            yield return Timing.WaitForOneFrame;
        }

        Debug.Log("Stun Terminado");
        EndStunState();
    }

    private void EndStunState()
    {
        Timing.KillCoroutines(stunCoroutine);

        enemyMovement.Resume();
        isStun = false;

        // An enemy vacuumed during this stun stays unsuckable, since nothing here clears the flag.
        if (wasSucked)
        {
            unsuckable = true;
        }

        if (animator != null)
        {
            animator.SetTrigger("StunEnd");
        }
    }

    private void Update()
    {      
        if (animator == null)
        {
            return;
        }
        
        if (!isStun)
        {
            animator.SetBool("Run", true);

            // The direction is this frame's position change, so with no motion it is zero and
            // falls to the last branch, facing 90 degrees.
            moveDirection = transform.position - lastPosition;
            lastPosition = transform.position;

            // The larger of the x and z changes picks the facing. For example, a change of (0.1,
            // 0, -0.3) takes the z branch and faces 90.
            if (Mathf.Abs(moveDirection.x) > Mathf.Abs(moveDirection.z))
            {
                if (moveDirection.x > 0)
                {                  
                    animator.SetFloat("PlayerDirection", 1);                  
                    rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else
                {                   
                    animator.SetFloat("PlayerDirection", 0);                   
                    rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }
            else
            {
                if (moveDirection.z > 0)
                {                   
                    animator.SetFloat("PlayerDirection", 1);                  
                    rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
                }
                else
                {                  
                    animator.SetFloat("PlayerDirection", 0);                  
                    rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
                }
            }

        }
        else
        {
            animator.SetBool("Run", false);
        }
    }
}
