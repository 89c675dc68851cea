using UnityEngine;

public class LevelFinished : MonoBehaviour
{

    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        Key();
    }

    void Key()
    {
        // The animator runs only while the player holds the key, and stays frozen otherwise.
        if (PlayerControls.Instance.key)
        {
            anim.enabled = true;

        }
        else
        {
            anim.enabled = false;
        }
    }
}
