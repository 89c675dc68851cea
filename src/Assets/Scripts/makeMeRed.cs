/*
 * Fades the sprite while the player is inside the trigger and brings it back after they leave.
 * Alpha follows delai, which falls by deltaTime until it drops below 0.5 and rises until it passes
 * 1. Because each check comes before the step, alpha can end up one frame's step past either
 * bound.
 */
using UnityEngine;

public class makeMeRed : MonoBehaviour
{
    bool nowChange;
    SpriteRenderer spriteRend;
    float delai = 1f;
    // Start is called before the first frame update
    void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (nowChange)
        {
            spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, delai);


            if (delai >= 0.5)
            {
                delai -= Time.deltaTime;
            }
        }

        else
        {
            spriteRend.color = new Color(spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, delai);


            if (delai <= 1)
            {
                delai += Time.deltaTime;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            nowChange = true;


        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            nowChange = false;


        }
    }
}
