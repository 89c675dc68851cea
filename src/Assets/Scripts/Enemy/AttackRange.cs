using UnityEngine;

public class AttackRange : MonoBehaviour
{
    bool playerInRange;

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
    /// Runs every physics step while the Player stays inside, so myEnnemie gets PlayerInRange(true)
    /// repeatedly. It must have a PlayerInRange(bool) method.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            myEnnemie.SendMessage("PlayerInRange", true);
        }
    }
    /// <summary>
    /// Only leaving clears the flag, so range is never reset while the Player is inside.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            myEnnemie.SendMessage("PlayerInRange", false);
        }
    }
}
