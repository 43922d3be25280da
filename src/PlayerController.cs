/*
 * Drives the player as a per-frame state machine on currentAction. In None it reads input and
 * moves. N delivers when inside a HappinessSink trigger and stuns elsewhere; M starts the vacuum;
 * Space only delivers at a sink. A stun runs two MEC timers: one hits enemies in reach, the other
 * returns to None. The vacuum lasts while M is held and turns stunned enemies into
 * Constants.LaughValue. Delivery spends laugh to lower Constants.FamilyNeedsValue through
 * GameplayState.
 */
using MEC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StunningHit and Blocked reach Update's default case, so in them the player ignores all input and
/// stays still.
/// </summary>
public enum PlayerActions
{ None, Stunning, Sucking, DeliveringHappiness, StunningHit, Blocked }

public class PlayerController : MonoBehaviour
{
    private CharacterController characterController;

    public PlayerActions currentAction = PlayerActions.None;

    [Header("References")]
    public Animator animator;
    public GameObject attackVFX;
    public GameObject vacummingVFX;
    
    public float moveSpeed;
    private SpriteRenderer spriteRenderer;

    private CoroutineHandle endStunAttackHandle;
    private CoroutineHandle stunAttackHitHandle;

    [SerializeField]
    private LayerMask attractableLayer;
    public Camera mainCamera;
    public Transform rotationAnchor;
    public BoxCollider attackCollider;

    public float attackThreshold;
    public float horizontalInput;
    public float verticalInput;

    private const float STUN_ATTACK_HIT_TIME = 0.6f;
    private const float STUN_ATTACK_TIME = 0.8f;
    
    /// <summary>
    /// Shared by every enemy passed to TrySuck rather than kept per enemy.
    /// </summary>
    private float suckCounter;
    private float deliverCounter;

    public bool TouchingHappinessSink;
   
    #region Unity Methods

    void Start()
    {
        characterController = GetComponent<CharacterController>();       
    }

    void Update()
    {
        switch (currentAction)
        {
            case PlayerActions.None:
                //Movement.
                UpdatePlayerMovementState();
                return;

            case PlayerActions.Stunning:
                UpdateStunningState();
                return;

            case PlayerActions.Sucking:
                UpdateSuckingState();
                return;

            case PlayerActions.DeliveringHappiness:
                UpdateDeliveringHappinessState();
                return;

            default:
                return;
        }    
    }

    private void UpdateStunningState()
    {        
    }

    /// <summary>
    /// Delivery continues each frame while Space or N, the keys that start it, is held.
    /// </summary>
    private void UpdateDeliveringHappinessState()
    {       
        if (!Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.N))
        {
            StopDeliveringHappiness();
            return;
        }

        DeliverHappiness();
    }

    private void UpdateSuckingState()
    {
        // Releasing M ends the vacuum before any suck happens that frame.
        if (Input.GetKeyUp(KeyCode.M))
        {
            EndVacum();
            return;
        }

        // Each enemy in reach adds this frame's delta time to the one shared suckCounter, so two
        // enemies fill it twice as fast.
        foreach (EnemyController enemy in EnemiesInReach())
        {
            TrySuck(enemy);
        }
    }

    private void UpdatePlayerMovementState()
    {
        // N is checked before M and Space, so pressing N and M on the same frame starts only the N
        // action.
        if (Input.GetKeyDown(KeyCode.N))
        {
            if (TouchingHappinessSink)
            {
                StartDeliveringHappiness();
            }
            else
            {
                StartStun();
            }
           
        }
        else if (Input.GetKeyDown(KeyCode.M))
        {
            StartVacum();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            if (TouchingHappinessSink)
            {
                StartDeliveringHappiness();
            }         
        }

        // Any action started above stops movement on this same frame. Space away from a sink
        // leaves the state None, so movement goes on.
        if (currentAction != PlayerActions.None)
        {
            return;
        }

        //Apply movement force
        Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

        horizontalInput = movement.x;
        verticalInput = movement.z;

        //Move player
        characterController.Move(moveSpeed * Time.deltaTime * movement);
        
        //Logic to flip player according to movement
        if (movement.x > 0)
        {
            // x is tested before z, so diagonal input faces left or right, and with no input the
            // last facing stays.
            rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (movement.x < 0)
        {
            rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else if (movement.z > 0)
        {
            rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
        }
        else if (movement.z < 0)
        {
            rotationAnchor.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }

        // attackThreshold acts as a dead zone for animation only. With a threshold of 0.1, input
        // of 0.05 on both axes still moves the player but plays idle.
        if (Mathf.Abs(horizontalInput) > attackThreshold || Mathf.Abs(verticalInput) > attackThreshold)
        {
            animator.SetBool("Run", true);

            if (horizontalInput > 0)
            {
                animator.SetFloat("PlayerDirection", 1);
            }
            else if(horizontalInput < 0)
            {
                animator.SetFloat("PlayerDirection", 0);
            }
            else if(verticalInput > 0)
            {
                animator.SetFloat("PlayerDirection", 1);
            }
            else if(verticalInput < 0)
            {
                animator.SetFloat("PlayerDirection", 0);
            }
        }
        else
        {
            animator.SetBool("Run", false);
        }
    }

    /// <summary>
    /// Only objects tagged HappinessSink set TouchingHappinessSink, which decides whether N
    /// delivers or stuns.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("HappinessSink"))
        {
            TouchingHappinessSink = true;
        }
    }

    /// <summary>
    /// Leaving the sink during delivery does not end it; only releasing both Space and N does.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("HappinessSink"))
        {
            TouchingHappinessSink = false;
        }
    }

    /// <summary>
    /// The enemies whose colliders on attractableLayer overlap attackCollider's bounds.
    /// </summary>
    private List<EnemyController> EnemiesInReach()
    {
        List<EnemyController> enemies = new List<EnemyController>();
        Bounds reach = attackCollider.bounds;

        // The box uses the collider's world bounds, whose extents are the half size OverlapBox
        // expects, and identity rotation, so it is axis aligned.
        foreach (Collider hit in Physics.OverlapBox(reach.center, reach.extents, Quaternion.identity, attractableLayer))
        {
            // The EnemyController must sit on the same object as the collider that was hit.
            EnemyController enemy = hit.GetComponent<EnemyController>();
            if (enemy != null)
            {
                enemies.Add(enemy);
            }
        }

        return enemies;
    }

    private void StartDeliveringHappiness()
    {
        // Clearing the counter makes the first delivery wait the full half second.
        deliverCounter = 0;
        currentAction = PlayerActions.DeliveringHappiness;
        Debug.Log("Start Delivering Happinnesu");
    }
    #endregion Unity Methods

    #region Stun
    private void StartStun()
    {
        currentAction = PlayerActions.Stunning;
        characterController.Move(Vector3.zero);
        
        if (animator != null)
        {
            animator.SetTrigger("Attack");
            animator.SetBool("IsAttacking", true);
        }
        
        if (attackVFX != null) 
        {
            attackVFX.SetActive(true);
        }
        
        Debug.Log("Stun attack iniciado");

        // Both timers start now. The hit comes at 0.6 seconds and the stun ends at 0.8, so
        // StunningHit lasts about 0.2 seconds.
        stunAttackHitHandle = Timing.RunCoroutine(StunAttackHitEnd());
        endStunAttackHandle = Timing.RunCoroutine(CheckStunEnd());
    }

    //Corrutina StunTimer
    private IEnumerator<float> StunAttackHitEnd()
    {
        // Frame time is subtracted each frame, so the hit lands on the first frame after 0.6
        // seconds have passed.
        for (float currentTime = STUN_ATTACK_HIT_TIME; currentTime > 0; currentTime -= Time.deltaTime)
        {
            yield return Timing.WaitForOneFrame;
        }

        Debug.Log("Stun attack HIT");

        // Play p punch animation sound
        SFXManager.Instance.PlayClip("punch");

        List<EnemyController> enemies = EnemiesInReach();
        foreach (EnemyController enemy in enemies)
        {
            enemy.ApplyStun();
        }

        // The camera shakes when any enemy is in reach. That includes enemies already stunned,
        // which ApplyStun ignores but which are still counted.
        if (enemies.Count > 0)
        {
            CameraManager.ShakeCamera();
        }

        Timing.KillCoroutines(stunAttackHitHandle);
        // Update ignores StunningHit, so the player stays put until CheckStunEnd sets None.
        currentAction = PlayerActions.StunningHit;
    }
    

    //Corrutina StunTimer
    private IEnumerator<float> CheckStunEnd()
    {
        for (float currentTime = STUN_ATTACK_TIME; currentTime > 0; currentTime -= Time.deltaTime)
        {
            yield return Timing.WaitForOneFrame;
        }

        Debug.Log("Stun attack Terminado");
        Timing.KillCoroutines(endStunAttackHandle);

        EndStun();
    }

    private void EndStun()
    {
        //Update Animations
        if (animator != null)
        {
            animator.SetBool("IsAttacking", false);
        }

        if (attackVFX != null)
        {
            attackVFX.SetActive(false);
        }

        //Leave the attack state
        currentAction = PlayerActions.None;
    }
    #endregion Stun

    #region Vacum
    private void StartVacum()
    {
        // This state lasts until UpdateSuckingState sees M released.
        currentAction = PlayerActions.Sucking;
        characterController.Move(Vector3.zero);
        
        if (animator != null)
        {
            animator.SetTrigger("Vacum");
            animator.SetBool("IsAttacking", true);
        }
        
        if (vacummingVFX != null)
        {
            vacummingVFX.SetActive(true);
        }

        //Play sound for sad suck gun
        SFXManager.Instance.PlayClip("sad_gun");

        // Turns on the camera's vacuum noise and zooms the camera in; EndVacum sends false to both
        // to undo them.
        CameraManager.TriggerVacummingMode(true);
        CameraManager.TriggerAttackMode(true);
    }

    private void EndVacum()
    {
        suckCounter = 0;

        if (animator != null)
        {
            animator.SetTrigger("VacumEnd"); 
            animator.SetBool("IsAttacking", false);
        }
        
        if (vacummingVFX != null)
        {
            vacummingVFX.SetActive(false);
        }
        CameraManager.TriggerVacummingMode(false);
        CameraManager.TriggerAttackMode(false);
        currentAction = PlayerActions.None;
    }

    public void TrySuck(EnemyController enemy)
    {
        // Example with one enemy at 60 frames a second: about 0.0167 is added per frame, so a tick
        // fires every 13 frames, about five times a second.
        suckCounter += Time.deltaTime;
        
        if (suckCounter > 0.2f)
        {
            // The counter resets before the unsuckable check, so an unsuckable enemy still uses up
            // a tick.
            suckCounter = 0;
            if (enemy.unsuckable)
            {
                return;
            }         
            
            // A stunned enemy gives one laugh per tick, with a 10% chance of 3 sadness; an enemy
            // that is not stunned adds 15 sadness per tick.
            if (enemy.SuckingState())
            {
                SFXManager.Instance.PlayClip("EnergyAbsorb");
                enemy.wasSucked = true;

                if (UnityEngine.Random.value < 0.10f)
                {
                    Constants.SadnessValue += 3;

                    // Reaching 100 after the +3 resets sadness to 0 and marks the round lost; this
                    // method does no such check after the +15 below.
                    if (Constants.SadnessValue >= 100)
                    {
                        Constants.SadnessValue = 0;
                        Constants.isPlayerWin = false;
                    }
                }

                Constants.LaughValue ++;

            }
            else
            {
                Constants.SadnessValue += 15;
            }

            // The HUD refreshes once per tick, not every frame.
            GameplayState.singleton.UpdateHUD();
        }   
    }
    #endregion Vacum

    #region Herramienta de Felicidad
    private void DeliverHappiness()
    {
        deliverCounter += Time.deltaTime;

        if (deliverCounter > 0.5)
        {
            // With no laugh the counter is not reset, so once laugh is positive again the next
            // frame delivers at once. Laugh drops in steps of 10 and can go below zero: 5 becomes
            // -5.
            if (Constants.LaughValue > 0)
            {
                Constants.LaughValue -= 10;

                // Needs at or below zero move on to the next family member instead of dropping
                // further, and that tick still spends 10 laugh.
                if (Constants.FamilyNeedsValue > 0)
                {
                    Constants.FamilyNeedsValue -= 10;
                }
                else
                {
                    GameplayState.singleton.NextFamilyMember();
                }
                deliverCounter = 0;
                GameplayState.singleton.UpdateHUD();
            }          
        }
    }

    private void StopDeliveringHappiness()
    {
        deliverCounter = 0;
        currentAction = PlayerActions.None;

    }
    #endregion
}
