using UnityEngine;

public class animSpeedAuto : MonoBehaviour
{
    Animator anim;
    float duree = 0.5f;
    float delai = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Plays at 5x for duree seconds, freezes for delai seconds, then both are rerolled between
        // 0.1 and 0.5.
        duree -= Time.deltaTime;
        if (duree <= 0)
        {
            anim.speed = 0;
            delai -= Time.deltaTime;
            if (delai <= 0)
            {
                duree = Random.Range(0.1f, 0.5f);
                delai = Random.Range(0.1f, 0.5f);
            }
        }
        else
        {
            anim.speed = 5;
        }
    }
}
