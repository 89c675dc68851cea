/*
 * Counts a timer down each frame and holds the animator's "fire" flag on once it runs out. Wait
 * resets the timer to three seconds, and Fire spawns a bullet at the muzzle point. Neither Wait
 * nor Fire is called in this class.
 */
using UnityEngine;

public class IceBall : MonoBehaviour
{
    bool fire;
    public Animator anim;
    [SerializeField] private Transform bulletTransform;
    [SerializeField] private GameObject Bullet;

    private float wait = 3;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        wait -= Time.deltaTime;
        if (wait <= 0)
        {
            fire = true;
        }
        else
        {
            fire = false;
        }
        if (fire)
        {
            anim.SetBool("fire", true);
        }
        else
        {
            anim.SetBool("fire", false);
        }
    }
    void Wait()
    {
        wait = 3;
    }
    void Fire()
    {
        
        GameObject b = Instantiate(Bullet);
        b.transform.position = bulletTransform.position;
        b.transform.localScale = transform.localScale;
        // The sign of the x scale becomes the bullet's travel direction.
        b.GetComponent<bullet>().dir = transform.localScale.x;
       
    }

}
