/*
 * Periodically scans a sphere of alertRadius for colliders on targetMask and tests each for an
 * obstacle-free line and for lying inside viewAngle around the forward direction. On a first
 * sighting it alerts the EnemyController, stores the collider's parent as playerTarget, widens the
 * cone and spreads the target to friends listed in notificationComponent through raycasts from
 * notifyRaycaster. When the line is blocked, or the sphere becomes empty, it drops playerTarget,
 * records a last known position and sets the controller's flags. The scan loop keeps running only
 * while detect stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    /// <summary>
    /// Static, so one value shared by every FieldOfView; any instance that loses its target resets
    /// it to false.
    /// </summary>
    public static bool isHittedBefore = false;
    public EnemyNotification notificationComponent;
    public EnemyController controllerComponent;
    [HideInInspector]public Transform playerTarget;
    [HideInInspector]public Vector3 lastKnowPosition;
    [HideInInspector]public bool playerInSight;
    [HideInInspector]public Transform raycastTarget;
    /// <summary>
    /// Needs an object tagged "Player" when Awake runs; AlertThisEnemy targets it without any sight
    /// check.
    /// </summary>
    [HideInInspector]public Transform staticPlayerTarget;
    public float alertRadius;
    [Range(0,360)]public float viewAngle;
    /// <summary>
    /// Captured in Awake before anything widens radius or angle, so AlertCoroutine can restore
    /// them.
    /// </summary>
    [HideInInspector]public float defaultAlertRadius;
    [HideInInspector]public float defaultViewAngle;
    public bool detect;
    [Space(2f)]
    public bool isLastPosOn=true;
    public bool canMeleeAttack=true;
    public float meleeActivateDistance;
    public float detectDelay = 0.2f;
    public float viewAngleMultiplier = 1.2f;
    public float alertTime=10f;
    [Space(5f)]
    public LayerMask targetMask;
    public LayerMask obstacleMask;
    /// <summary>
    /// Kept so a new alert timer stops the running one instead of stacking restores.
    /// </summary>
    Coroutine alertRoutine;
    public Transform notifyRaycaster;
    RaycastHit enemyHitter;

//------------- ALERT FUNCTIONS
    void Awake()
    {
        staticPlayerTarget = GameObject.FindGameObjectWithTag("Player").transform;
        defaultAlertRadius = alertRadius;
        defaultViewAngle = viewAngle;
    }
    void Start()
    {
        lastKnowPosition=Vector3.zero;
        // detectDelay is read once here; changing it later does not alter the running loop's wait.
        StartCoroutine(FindTargetsWithDelay(detectDelay));
    }
    IEnumerator FindTargetsWithDelay(float delay)
    {
        // Checked before each wait; once detect is false the loop ends and nothing here restarts
        // it.
        while(detect)
        {
        yield return new WaitForSeconds(delay);
        FindVisibleTargets();
        }
    }                                    
//------------FIELD OF VIEW
    void FindVisibleTargets()
    {
        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position,alertRadius , targetMask);
        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform;     
            Vector3 dirToTarget = (target.position - transform.position).normalized;                                      // Find the Direction of player
            float distToTarget = Vector3.Distance(transform.position, target.position);                                   // Find Player distance
//------------FIELD OF VIEW

            if (!Physics.Raycast(transform.position, dirToTarget, distToTarget, obstacleMask))                            // Check player is not obstructed
            {
//------------IS PLAYER IN MY FIELD OF VIEW
                if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle/2)                                          // Check player is in the field of view of enemy
                {
                    // Only the first sighting runs this block; an unobstructed target outside the
                    // cone changes nothing, so a held playerTarget is kept.
                    if(playerTarget == null)
                    {
                        controllerComponent.meleeAttackActivated = controllerComponent.islastPosActivated = false;
                        controllerComponent.AlertEnemy();
                        playerTarget = target.parent;
                        raycastTarget = target;
                        playerInSight = true;
                        // Once seen, the cone widens to 180 degrees; only AlertCoroutine puts the
                        // default back.
                        viewAngle = 180;
                        // AlertNearbyEnemies loops over every friend itself, so it runs once per
                        // friend still without a target.
                        if(notificationComponent.enemyFriends.Count > 0)
                        for(int j=0;j<notificationComponent.enemyFriends.Count;j++)
                        {
                            if(notificationComponent.enemyFriends[j].GetComponent<EnemyController>().FOV_Component.playerTarget == null)
                            {
                                AlertNearbyEnemies();
                            }
                        }
                    }
                }
            }
//------------ WHERE IS THE ENEMY LAST SEEN
            else if((playerTarget != null) && isLastPosOn)
            {
                // Reached when a held target becomes blocked by an obstacle; its position is
                // stored for the controller's last-position mode.
                controllerComponent.meleeAttackActivated = false;
                playerInSight = false;
                lastKnowPosition = playerTarget.position;
                playerTarget = null;
                isHittedBefore = false;
                controllerComponent.DeActivateHealthCanvas();
                if(isLastPosOn)
                {
                    controllerComponent.islastPosActivated = true;
                }
            }
            else if((playerTarget != null) && (isLastPosOn == false))
            {
                // Same loss handling without a last known position; the controller is told to stop
                // player controls instead.
                controllerComponent.meleeAttackActivated = false;
                playerInSight = false;
                playerTarget = null;
                isHittedBefore = false;
                controllerComponent.DeActivateHealthCanvas();
                controllerComponent.stopPlayerControls();
            }

//------------ MELEE ATTACK CONTROL
            if(distToTarget < meleeActivateDistance && canMeleeAttack && controllerComponent.meleeAttackActivated == false && controllerComponent.islastPosActivated == false)
            {
                // Checked for every target in the sphere, seen or not, whenever it is within
                // meleeActivateDistance and neither melee nor last-position mode is on.
                controllerComponent.meleeAttackActivated = true;
                controllerComponent.stopPlayerControls();
                
            }
        }
        // Empty sphere while a target is held: the target is dropped and the alert timer
        // restarted.
        if((targetsInViewRadius.Length <= 0) && (playerTarget != null))
        {
            controllerComponent.DeActivateHealthCanvas();
            controllerComponent.stopPlayerControls();
            controllerComponent.meleeAttackActivated = false;
            playerInSight = false;
            if(alertRoutine != null)
            StopCoroutine(alertRoutine);
            // Stopping the old routine first means defaults return alertTime seconds after the
            // latest loss, e.g. 10 s with the default value.
            alertRoutine = StartCoroutine(AlertCoroutine(alertTime));
            if(isLastPosOn)
            {
                controllerComponent.islastPosActivated = true;
            }
            // Uses the root's position here, while the blocked case uses playerTarget's own
            // position.
            lastKnowPosition = playerTarget.root.position;
            playerTarget = null;
        }

    }
    /// <summary>
    /// Turns a yaw in degrees into a unit vector on the XZ plane, 0 giving +Z and 90 giving +X; a
    /// local angle is offset by this object's Y rotation, e.g. local 30 with yaw 60 gives (1,0,0).
    /// </summary>
    public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
    /// <summary>
    /// Gives another FieldOfView this one's target, marks it in sight and clears its last-position
    /// mode; its lastKnowPosition becomes its own controller's position.
    /// </summary>
    public void PlayerDetacted(FieldOfView FOV_Component)
    {
        
            FOV_Component.controllerComponent.islastPosActivated = false;
            FOV_Component.lastKnowPosition = FOV_Component.controllerComponent.transform.position;
            FOV_Component.playerInSight = true;
            FOV_Component.playerTarget = playerTarget;
    }
//------------ ALERT RANGE CLOSE
    IEnumerator AlertCoroutine(float _alertTime)
    {
        yield return new WaitForSeconds(_alertTime);
        alertRadius = defaultAlertRadius;
        viewAngle = defaultViewAngle;
    }
          
//------------ RAYCAST ENEMY ALERT
    public void AlertNearbyEnemies()
    {
        if(notificationComponent.enemyFriends.Count > 0)
        for(int i=0;i<notificationComponent.enemyFriends.Count;i++)
        {
            // LookAt rotates notifyRaycaster, so its forward then points at the friend; the ray
            // below has no length or layer limit.
            notifyRaycaster.LookAt(notificationComponent.enemyFriends[i].GetComponent<EnemyController>().FOV_Component.transform);
            
            if(Physics.Raycast(notifyRaycaster.position, notifyRaycaster.transform.forward ,out enemyHitter))
            {
                // The friend is alerted only if the first hit is tagged "Enemy" and that friend
                // still has no target.
                if(enemyHitter.transform.tag.Equals("Enemy") && notificationComponent.enemyFriends[i].GetComponent<EnemyController>().FOV_Component.playerTarget == null)
                {
                    PlayerDetacted(notificationComponent.enemyFriends[i].GetComponent<EnemyController>().FOV_Component);
                }
            }
        }

    }
    public void AlertThisEnemy()
    {
        // Acts only when idle. Radius becomes the player distance plus 5, e.g. 20 units gives 25,
        // and the angle 360, so the next scan finds the player whatever the facing, with obstacles
        // still checked.
        if(playerTarget == null && playerInSight == false)
        {
            alertRadius = (Vector3.Distance(transform.position,staticPlayerTarget.position))+5f;
            viewAngle = 360;
            controllerComponent.meleeAttackActivated = controllerComponent.islastPosActivated = false;
            controllerComponent.AlertEnemy();
            playerTarget = staticPlayerTarget;
            playerInSight = true;
            if(notificationComponent.enemyFriends.Count > 0)
            for(int j=0;j<notificationComponent.enemyFriends.Count;j++)
            {
                if(notificationComponent.enemyFriends[j].GetComponent<EnemyController>().FOV_Component.playerTarget == null)
                {
                    AlertNearbyEnemies();
                }
            }
        }
    }
}
