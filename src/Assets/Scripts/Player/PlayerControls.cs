/*
 * Drives the player character: input movement, jumping, crouching, a charged punch and a water
 * spell that spawns a limited number of objects. It also handles health and mana with
 * regeneration, fall damage and a scene reload on death. Update runs the gameplay steps only while
 * not paused, and FixedUpdate samples ground contact and flips the sprite toward the horizontal
 * velocity. Flags such as canMove, attacking and waterSpell are shared between the input handler
 * and the timers that clear them. An action started in Controls ends in bAttackTimer, WaterSpell
 * or EndDamaged. Enemies reach this object through the static Instance and ApplyDamage messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerControls : MonoBehaviour
{
    private static PlayerControls instance;
    public static PlayerControls Instance
    {
        get
        {
            // Finds the component in the scene on first access and caches it. Enemies read its
            // position and send messages through it.
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerControls>();
            }

            return instance;
        }
    }
    Animator anim;
    Rigidbody2D rigid;
    BoxCollider2D box;
    bool canMove = true;
    bool facingRight = true;

    public Vector2 scale;

    [SerializeField] LayerMask levelLimit;
    [SerializeField] LayerMask ennemy;
    [SerializeField] LayerMask player;
    [SerializeField] Transform[] groundPoint;
    [SerializeField] LayerMask whatIsGround;
    [SerializeField] float groundRadius;
    Vector3 currentPosition;
    Vector3 lastPosition;
    bool crounching;
    bool moving;

    public float moveSpeed = 1;
    float jumpForce = 130;

    [SerializeField] private Transform StandPunchPoint;
    bool attacking = true;
    /// <summary>
    /// Length of a punch in seconds, used to refill basicAttackTimer after each punch ends.
    /// </summary>
    float _basicAttackTimer = 0.5f;
    float basicAttackTimer;
    float timeCharged;
    float fallingTime;
    public bool OnGround;
    bool waterSpell;
    float waterSpellCost = 30;
    bool canWaterSpell = true;
    float waterSpellInst = 1;
    spell1 wsScript;
    public List<GameObject> WSpells = new List<GameObject>();
    
    public GameObject spell1;
    [SerializeField] private Transform spell1point;

    float maxPv = 100;
    float pv = 100;
    [SerializeField] private Image pvImage;
    [SerializeField] private Image manaImage;
    float regenTimer;
    float pvRegenTimer;
    float lerpSpeed = 3;
    float maxMana = 100;
    float mana = 100;
    public bool key;
    public int readed;
    public int waterSpellMax;
    bool isNotMoving;


    void Start()
    {
        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        scale = transform.localScale;
        facingRight = true;
        manaImage.fillAmount = maxMana;
        // Stores the current scene name under "level" in PlayerPrefs.
        PlayerPrefs.SetString("level", SceneManager.GetActiveScene().name);
        
    }

    
    void Update()
    {
        if(!PauseMenu.Instance.gamePaused)
        {
            currentPosition = transform.position;
      
        Mana();
        Pv();
        float hrzt = Input.GetAxis("Horizontal");
        Controls(hrzt);
        Animations();
        WaterSpell();
        bAttackTimer();
        gameOver();
        }
        
        // Unlike the steps above, this stall check also runs while paused. Its result feeds the
        // speed animation and health regeneration on the next frame.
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

    private void FixedUpdate()
    {
        // Ground contact is sampled in the physics step and read by Controls and Animations in
        // Update.
        OnGround =  isGrounded();
        
        Deplacements();
        
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        if( col.gameObject.tag == "ennemy" || col.gameObject.tag == "edge")
        {
            // After first contact, this pair of colliders stops colliding, so enemies and edge
            // objects become passable.
            Physics2D.IgnoreCollision(this.gameObject.GetComponent<Collider2D>() , col.gameObject.GetComponent<Collider2D>());
        }
    }
    private bool isGrounded()
    {

        // Ground only counts while the player is not rising. Any ground-layer collider other than
        // the player near any point counts.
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
    private void Controls(float hrzt)
    {
        if(canMove)
        {
           // Horizontal input from -1 to 1 scales moveSpeed, so full right with moveSpeed 1 gives
           // 1. The vertical velocity is kept.
           rigid.velocity = new Vector2(hrzt * moveSpeed, rigid.velocity.y);
           moving = true;
           
        }
        else
        {
            moving = false;
            rigid.velocity = new Vector2(0,rigid.velocity.y);
        }
        if(Input.GetKeyDown(KeyCode.UpArrow) && OnGround)
        {
            moving = true;
            // The jump force is applied once, on the key-down frame, and only while grounded.
            rigid.AddForce(new Vector2(0,jumpForce));
        }
        // Crouching locks movement while held. Release restores movement only if a crouch had
        // actually started.
        if(Input.GetKey(KeyCode.DownArrow) && OnGround)
        {
            canMove = false;
            anim.SetBool("crounch",true);
            crounching = true;
        }
        if(Input.GetKeyUp(KeyCode.DownArrow) && crounching == true)
        {
            canMove = true;
            anim.SetBool("crounch",false);
            crounching = false;
        }
        // A grounded press starts charging and makes timeCharged non-zero, so this branch stops.
        // Releasing D then triggers the punch. In the air, the punch starts at once.
        if(Input.GetKey(KeyCode.D) && attacking == false && timeCharged ==0)
        {
            if(OnGround)
            {
                canMove = false;
                  timeCharged += Time.deltaTime;
                anim.SetBool("charge",true);
              
            }
                else
                {
                    anim.SetBool("punch",true);
                    attacking = true;
                }
            
            
        }
        if(Input.GetKeyUp(KeyCode.D) && attacking == false && timeCharged > 0)
        {
            canMove = false;
            attacking = true;
            anim.SetBool("punch",true);
           
        }
        // Casting needs mana strictly above the cost of 30, no level limit at the spawn point and
        // a positive waterSpellMax. The spell object itself is created in WaterSpellInstance.
        if(Input.GetKeyDown(KeyCode.A) && attacking == false && OnGround && mana > waterSpellCost && !waterSpellTest() && waterSpellMax > 0)
        {
            attacking = true;
            canMove = false;
            waterSpell = true;
        }

    }
    private void Deplacements()
    {   
        if(isNotMoving == false)
        {
            anim.SetFloat("speed", Mathf.Abs(rigid.velocity.x));
        }
        else
        {
            anim.SetFloat("speed", Mathf.Abs(0));
        }
        
        // The sprite flips only when velocity and facing disagree, so standing still keeps the
        // last facing.
        if((rigid.velocity.x < 0 && facingRight == true) || (rigid.velocity.x > 0 && facingRight == false))
        {
            facingRight = !facingRight;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }
    private void Animations()
    {
        // Layer 1 holds the air animations and takes full weight while airborne. Rising velocity
        // selects jump; otherwise fall is chosen.
        if(OnGround == false)
        {
            anim.SetLayerWeight(0,0);
            anim.SetLayerWeight(1,1);

            if(rigid.velocity.y > 0)
            {
                anim.SetBool("jump",true);
                anim.SetBool("fall",false);
            }
            else
            {
                anim.SetBool("jump",false);
                anim.SetBool("fall",true);
            }
        }
        else
        {
            anim.SetLayerWeight(0,1);
            anim.SetLayerWeight(1,0);
            anim.SetBool("jump",false);
            anim.SetBool("fall",false);
        }
        
    }
    private void BasicAttack()
    {
        // Each enemy-layer collider within 0.005 of the punch point, other than the player, gets
        // Damaged with 4.
        Collider2D[] toHit = Physics2D.OverlapCircleAll(StandPunchPoint.position,0.005f,ennemy);

        foreach(Collider2D h in toHit)
        {
            if(h.gameObject != gameObject)
            {
                h.SendMessage("Damaged",4);
            }
            
        }
    }
    private void bAttackTimer()
    {
        // After basicAttackTimer runs out, this clears the punch, charge and attack state and
        // restores movement. It is skipped while the spell runs, because the spell's own timer
        // ends it.
        if(attacking == true && !waterSpell)
        {
            basicAttackTimer -= Time.deltaTime;
            if(basicAttackTimer <=0)
        {
            anim.SetBool("punch",false);
            anim.SetBool("charge",false);
            attacking = false;
            timeCharged = 0;
            basicAttackTimer = _basicAttackTimer;
            canMove = true;
        }
        }
        
    }
    private void WaterSpell()
    {
        if(waterSpell == true)
        {
            anim.SetBool("spell1",true);
            // The spell state lasts one second of Update time, then clears the flags that the
            // spell input set.
            waterSpellInst -= Time.deltaTime;
        }
        if(waterSpellInst <=0)
        {

            waterSpell = false;
            waterSpellInst = 1;
            anim.SetBool("spell1",false);
            attacking = false;
            canMove = true;
        }
    }
    private void WaterSpellInstance()
    {
        if(OnGround)
        {
            // Each cast costs 30 mana. Once more objects exist than waterSpellMax, the oldest gets
            // a "death" trigger and leaves the list. For example, with a max of 2, the third cast
            // retires the first.
            mana -= waterSpellCost;
            GameObject instant = Instantiate(spell1,spell1point.transform.position,transform.rotation);
            WSpells.Add(instant);
            if(WSpells.Count > waterSpellMax)
            {

                if(WSpells[0] != null)
                {
                    wsScript = WSpells[0].GetComponent<spell1>();
                    wsScript.anim.SetTrigger("death");
                    WSpells.RemoveAt(0);
                }
                
            }
        }


    }
    private bool waterSpellTest()
    {
        // A level limit overlapping the spawn point blocks casting.
        if(Physics2D.OverlapCircle(spell1point.position,0.005f,levelLimit))
        {
            return true;
        }
        return false;
    }

   private void ApplyDamage(float degat)
    {   
        
        if(OnGround)
        {
            canMove = false;
        }  
        // The hurt animation plays only from idle, run or crouch. Health drops regardless.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle") ||anim.GetCurrentAnimatorStateInfo(0).IsName("run") || anim.GetCurrentAnimatorStateInfo(0).IsName("crounch"))
        {
            anim.SetBool("damaged",true);
        }

        pv -= degat;

    }
    private void EndDamaged()
    {
        canMove = true;
        anim.SetBool("damaged",false);
    }
    /// <summary>
    /// Linear rescale, so Map(30,0,100,0,1) gives 0.3.
    /// </summary>
    public float Map(float value,float inMin, float inMax , float outMin , float outMax)
    {
        return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin; 
    }
   void Mana()
    {
        // Mana is clamped to 0..maxMana, then gains a tick every second: 5.321 while crouching,
        // 2.656 otherwise. A refill from 0 takes about 19 ticks while crouching instead of 38.
        if(mana <= 0)
        {
            mana = 0;
        }
        if(mana >= maxMana)
        {
            mana = maxMana;
        }
        if(mana < maxMana && regenTimer <= 0)
        {
            if(crounching == true)
            {
                mana += 5.321f;
            }
            else
            {
                mana += 2.656f;
            }
            
            regenTimer = 1;
        } 
        regenTimer -= Time.deltaTime;
        // The bar eases toward the mana fraction rather than jumping to it.
        manaImage.fillAmount = Mathf.Lerp(manaImage.fillAmount,Map(mana,0,maxMana,0,1),Time.deltaTime*lerpSpeed);
    }
    void Pv()
    {
        if(pv <= 0)
        {
            pv = 0;
        }
        if(pv >= maxPv)
        {
            pv = maxPv;
        }
        if(pv < maxPv && pvRegenTimer <= 0)
        {
            // Health regains 0.664 per second when standing still and 0.332 when moving.
            if(isNotMoving == true)
            {
                pv += 0.664f;
            }
            else
            {
                pv += 0.332f;
            }
            pvRegenTimer = 1;
        } 
        pvRegenTimer -= Time.deltaTime;
        pvImage.fillAmount = Mathf.Lerp(pvImage.fillAmount,Map(pv,0,maxPv,0,1),Time.deltaTime*lerpSpeed);

        // Fall time accumulates while airborne and not rising. On the first grounded or rising
        // frame, a fall over 0.8 s costs its length plus 15, so 1.2 s costs 16.2.
        if(!OnGround && rigid.velocity.y <= 0)
        {
            fallingTime +=Time.deltaTime;
        }
        else
        {
            if(fallingTime > 0.8f)
            {
                pv -= fallingTime + 15f;
            }
            fallingTime = 0;
        }
    }
    void gameOver()
    {
        // Passes the active scene name and 1.5 to Loading. This runs every frame while health is
        // at or below zero.
        if(pv <= 0)
        {
            Loading.Instance.destroyMusic = false;
            string activeScene = SceneManager.GetActiveScene().name;
            
            Loading.Instance.Load(activeScene,1.5f);
            
        }
    }

}
