/*
 * Moves a projectile sideways until the box between pointA and pointB overlaps the player or
 * level-limit layers. It then marks the hit, drifts slowly backward and plays "impact". Only the
 * first player overlap gets an ApplyDamage message.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    Animator anim;
    Rigidbody2D rigid;
    public float dir;
    public float damage;
    bool impact;
    [SerializeField] LayerMask player;
    [SerializeField] LayerMask LevelLimit;
    [SerializeField] private Transform pointA;
    [SerializeField] private Transform pointB;

    void Start()
    {
        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody2D>();
    }

    
    void Update()
    {
        Move();
        checkImpact();
    }
    public void Move()
    {
        if(impact == false)
        {
            // dir comes from the spawner's x scale, so a scale of -1 gives a velocity of -2.
            rigid.velocity = new Vector2(dir * 2,rigid.velocity.y);
        }
        else
        {
            float impDir = dir * -1;
            rigid.velocity =  new Vector2(impDir * 0.2f,rigid.velocity.y);
            anim.SetBool("impact",true);
        }
    }
    void checkImpact()
    {
        

        Collider2D[] toHit = Physics2D.OverlapAreaAll(pointA.transform.position, pointB.transform.position,player);

        foreach(Collider2D h in toHit)
        {
            if(impact == false)
            {
                h.SendMessage("ApplyDamage",damage);
                // Once impact is set, later overlaps and later frames deal no more damage.
                impact = true;
            }
            
        }
        Collider2D[] limit = Physics2D.OverlapAreaAll(pointA.transform.position, pointB.transform.position,LevelLimit);

        foreach(Collider2D l in limit)
        {
            if(impact == false)
            {
                impact = true;
            }
            
        }
    }
    private void Death()
    {
        Destroy(this.gameObject);
    }
}
