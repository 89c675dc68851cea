/*
 * Collectible key. Touching it starts a half-second fade. On each unpaused frame, alpha is set to
 * the remaining time, the key rises by that time divided by 25, and the player's key flag is set.
 * The key is destroyed when the time runs out.
 */
using UnityEngine;

public class key : MonoBehaviour
{
    bool nowDie;
    SpriteRenderer spriteRend;
    AudioSource keySound;
    float delai = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        keySound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        keySound.volume = Music.instance.sfxVolume;
        if (!PauseMenu.Instance.gamePaused && nowDie)
        {
            // The sound starts only on the first frame, before the flag below is set, so it plays
            // once.
            if (!PlayerControls.Instance.key)
            {
                keySound.Play();



            }
            float tmp = transform.position.y;
            spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, delai);
            transform.position = new Vector3(transform.position.x, tmp += delai / 25, transform.position.z);
            delai -= Time.deltaTime;
            PlayerControls.Instance.key = true;
            if (delai <= 0)
            {

                Destroy(this.gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            nowDie = true;


        }
    }
}
