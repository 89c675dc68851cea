/*
 * Runs a ground enemy's patrol-and-chase behaviour while the pause menu is not paused. FixedUpdate
 * checks ground contact, then either patrols in timed walk and wait cycles or chases. Once the
 * sight flag is set, the enemy faces the player, waits an observation delay and walks toward them.
 * It stops and starts an attack when the range flag is set. Update refills the attack cooldown,
 * flips the sprite to patrolDir, feeds the animator's speed and destroys the enemy when health
 * drops below zero. The sight and range flags are set only through the PlayerInSigh and
 * PlayerInRange messages.
 */
using UnityEngine;

public class snake : MonoBehaviour
{
    Animator anim;
    Rigidbody2D rigid;
    bool patroling = true;
    bool OnGround;
    [SerializeField] float pvMax = 10;
    [SerializeField] Transform checkForWall;
    [SerializeField] Transform[] groundPoint;
    [SerializeField] LayerMask whatIsGround;
    [SerializeField] float groundRadius;
    [SerializeField] LayerMask levelLimit;
    [SerializeField] LayerMask ennemy;
    [SerializeField] LayerMask player;
    int patrolDir;
    [SerializeField] float damage = 10;
    [SerializeField] float moveSpeed = 0.5f;
    [SerializeField] float attackSpeed = 1;

    float patrolTime;
    float tmpPatrolTime;
    float waitFor;
    float tmpWaitFor;
    bool targetLocated;
    float observationTime;
    float tmpObservationTime;
    bool goingToTarget;
    bool inRange;
    bool attacking;
    bool hitted;
    float pv;
    float tmpAttackSpeed;
    Vector3 currentPosition;
    Vector3 lastPosition;
    bool isNotMoving;

    void Start()
    {
        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody2D>();
        // Integer Random.Range excludes its upper bound, so it yields 1 to 10. Values 6 to 10 pick
        // -1, which gives an even split.
        if(Random.Range(1,11)>5)
        {
            patrolDir = -1;
        }
        else
        {
            patrolDir = 1;
        }
        // Each snake gets its own walk and pause lengths between 2.5 and 5 seconds. The tmp copies
        // are the running countdowns, reset from these values.
        patrolTime = Random.Range(2.5f,5);
        waitFor = Random.Range(2.5f,5);
        tmpPatrolTime = patrolTime;
        tmpWaitFor = waitFor;
        
        pv = pvMax;
        tmpAttackSpeed = attackSpeed;
        observationTime = Random.Range(0.5f,1);
        tmpObservationTime = observationTime;
    }

    
    void Update()
    {
        if(!PauseMenu.Instance.gamePaused)
        {
            // The cooldown counts up to attackSpeed, and OmwToPlayer zeroes it when an attack
            // starts. With attackSpeed 1, attacks are at least one second apart.
            if(tmpAttackSpeed < attackSpeed)
        {
            tmpAttackSpeed += Time.deltaTime;
        }
        currentPosition = transform.position;
       
        
        Animations();
        Death();
        // Comparing with the last frame's position catches a body blocked while its velocity is
        // still set. Animations reads the result on the next frame.
        if(lastPosition == currentPosition)
        {
            isNotMoving = true;
        }
        else
        {
            isNotMoving = false;
        }
        lastPosition = currentPosition;
        }
    }

    private void FixedUpdate() {
        if(!PauseMenu.Instance.gamePaused)
        {
            Debug.Log(tmpAttackSpeed);
        OnGround = isGrounded();
        Patrol();
        OmwToPlayer();
        if(Input.GetKeyDown(KeyCode.S))
        {
            hitted = true;
        }
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if( col.gameObject.tag == "ennemy")
        {
            Physics2D.IgnoreCollision(this.gameObject.GetComponent<Collider2D>() , col.gameObject.GetComponent<Collider2D>());
        }
        if(col.gameObject.tag == "edge")
        {
            patrolDir *= -1;
        }
    }
    private bool isGrounded()
    {

        // Ground only counts while the enemy is not rising. Any ground-layer collider other than
        // this object within groundRadius of any point counts.
        if(rigid.velocity.y <= 0)
        {
            foreach(Transform point in groundPoint)
            {
                Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundRadius, whatIsGround);

            for(int i = 0; i < colliders.Length; i++)
            {
                if(colliders[i].gameObject != gameObject)
                {
                    return true;
                }
            }
            }
            
        }
        return false;
    }
    private void Animations()
    {
        // The x scale is forced to exactly 1 or -1, so the sprite faces the walking direction.
        transform.localScale = new Vector2(patrolDir,transform.localScale.y);
        if(isNotMoving == false)
        {
            anim.SetFloat("speed", Mathf.Abs(rigid.velocity.x));
        }
        else
        {
            anim.SetFloat("speed", Mathf.Abs(0));
        }
    }
    private void Patrol()
    {
        if(patroling && OnGround)
        {
            // A level-limit collider touching the wall probe reverses the direction.
            if(Physics2D.OverlapCircle(checkForWall.position, 0.002f , levelLimit))
            {
                patrolDir *= -1;
            }
            // The enemy walks until tmpPatrolTime runs out, then stands until tmpWaitFor runs out,
            // then both restart. For example, it walks 3 s and then waits 4 s.
            if(tmpPatrolTime >0)
            {
                tmpPatrolTime -= Time.deltaTime;
                rigid.velocity = new Vector2((patrolDir * moveSpeed),rigid.velocity.y);
            }
            else if(tmpPatrolTime <=0)
            {
                 rigid.velocity = new Vector2(0,rigid.velocity.y);
                 tmpWaitFor -= Time.deltaTime;
                 if(tmpWaitFor <= 0)
                 {
                     tmpPatrolTime = patrolTime;
                     tmpWaitFor = waitFor;
                 }
            }
        }
    }
    private void OmwToPlayer()
    {
        if(targetLocated)
        {
            patroling = false;
            // A positive toTarget means the player is to the right. The direction flips when it
            // points away from the player.
            float toTarget =  PlayerControls.Instance.transform.position.x - transform.position.x;

            if((toTarget < 0 && patrolDir == 1) || (toTarget >0 && patrolDir == -1))
            {
                patrolDir *= -1;
            }
            patroling = false;
            // The observation countdown resets only when the player leaves sight, so the enemy
            // pauses once per sighting before advancing.
            tmpObservationTime -= Time.deltaTime;
            if(!inRange)
            {
                if(tmpObservationTime <= 0 && attacking == false)
                {
                    rigid.velocity = new Vector2((patrolDir * moveSpeed),rigid.velocity.y);
                }
                else
                {
                    rigid.velocity = new Vector2(0,rigid.velocity.y);
                }
            }
            else
            {
                rigid.velocity = new Vector2(0,rigid.velocity.y);
                // A new attack starts only outside the "attack" animator state and with a full
                // cooldown. attacking stays true until ResetAttack clears it.
                if(!anim.GetCurrentAnimatorStateInfo(0).IsName("attack"))
                {
                    if(tmpAttackSpeed >= attackSpeed)
                {
                    tmpAttackSpeed = 0;
                    attacking = true;
                    anim.SetBool("attack",true);
                   
                }
                }
                
            }

        }
        else
        {
            patroling = true;
            tmpObservationTime = observationTime;
        }
    }
    /// <summary>
    /// Damage reaches the player only if the range flag is still set when this runs.
    /// </summary>
    private void ApplyDamage()
    {
        if(inRange == true)
        {
            PlayerControls.Instance.SendMessage("ApplyDamage",damage);
        }
        
    }
    private void ResetAttack()
    {
        attacking = false;
        anim.SetBool("attack",false);
    }
    /// <summary>
    /// Knock-back pushes opposite the facing direction with a force of 150.
    /// PlayerControls.BasicAttack sends this message with 4.
    /// </summary>
    private void Damaged(float degat)
    {
        pv -= degat;
        int hitDir = patrolDir * -1;
        rigid.AddForce(new Vector2(hitDir * 150,0));
    }
    private void Death()
    {
        // The check is strictly below zero. With pvMax 10, three hits of 4 take health from 10 to
        // 6 to 2 to -2.
        if(pv <0)
        {
        Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Receives AttackRange's messages: true on each physics step the player stays in the trigger,
    /// false on exit.
    /// </summary>
    private bool PlayerInRange(bool result)
    {
        return inRange = result;
    }
    /// <summary>
    /// Receives Sigh's messages in the same way. targetLocated switches OmwToPlayer between chase
    /// and patrol.
    /// </summary>
    private bool PlayerInSigh(bool result)
    {
        return targetLocated = result;
    }
}
