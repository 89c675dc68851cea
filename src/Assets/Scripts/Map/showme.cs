/*
 * Shows this object's sprite two seconds after the player enters its trigger. It hides the sprite
 * 1.6 seconds after the player leaves, and only then resets both delays. The hide countdown also
 * runs from scene start, while no player is inside.
 */
using UnityEngine;

public class showme : MonoBehaviour
{
    
    bool showMe;
    SpriteRenderer spriteRend;
    float delai=2;
    float delai2=1.6f;

    void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    
    void Update()
    {
        if (showMe)
        {
            delai -= Time.deltaTime;
            if (delai <= 0)
            {
                spriteRend.enabled = true;
            }
        }
        else
        {
            delai2-= Time.deltaTime;
            if (delai2 <= 0)
            {
                spriteRend.enabled = false;
                delai = 2;
                delai2 = 1.6f;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            showMe = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            showMe = false;
        }
    }
}
