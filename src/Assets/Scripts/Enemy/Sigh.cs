using UnityEngine;

public class Sigh : MonoBehaviour
{
    bool playerInSigh;
    [SerializeField] GameObject myEnnemie;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Fires each physics step while the Player is inside. myEnnemie needs a PlayerInSigh(bool)
    /// method to receive it.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            myEnnemie.SendMessage("PlayerInSigh", true);
        }
    }
    /// <summary>
    /// Leaving the trigger is the only thing that clears the sight flag.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            myEnnemie.SendMessage("PlayerInSigh", false);
        }
    }
}
