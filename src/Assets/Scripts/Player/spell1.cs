/*
 * Controls a spawned spell object that settles on ground-tagged triggers. It plays its sound on
 * first contact and shakes the camera during its first half second of grounded time. It turns
 * kinematic after half a second on the ground. Death destroys the object.
 */
using UnityEngine;

public class spell1 : MonoBehaviour
{
    public Animator anim;
    Rigidbody2D rigid;
    bool onGround;
    float shakeTimer;
    AudioSource icedTotemSound;
    float kindelai= 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rigid = GetComponent<Rigidbody2D>();
        icedTotemSound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The volume follows the shared sfx setting every frame.
        icedTotemSound.volume = Music.instance.sfxVolume;
        if(shakeTimer <  0.5f && onGround)
        {
        shakeTimer +=Time.deltaTime;
        Caméra.Instance.ShakeCamera(0.02f,0.05f);
        }
    }
   

     void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "ground")
        {
            icedTotemSound.Play();
              onGround = true;
        }
    }
     void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "ground")
        {
            onGround = true;
            // kindelai is never reset, so after leaving the ground the object refreezes on its
            // next ground contact frame.
            kindelai -=Time.deltaTime;
            if(kindelai < 0)
            {
                rigid.isKinematic = true;
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "ground")
        {
              onGround = false;
              rigid.isKinematic = false;
        }
    }
    public void Death()
    {
        Destroy(this.gameObject);
    }
}
