/*
 * Trigger zone that opens a range of text lines when the player enters and closes the box when the
 * player leaves. Entering also records this object's ID, so TextImporter can set readed to 1 when
 * the range is finished. After that, the zone no longer opens. A skillDealer zone then sets
 * waterSpellMax to 2 once.
 */
using UnityEngine;

public class TextStarter : MonoBehaviour
{
    private static TextStarter instance;
    [SerializeField] private int line;
    [SerializeField] private int endline;
    public int readed;

    [SerializeField] private bool skillDealer;
    bool skillDealded;

    [SerializeField] private bool showF = true;

    public static TextStarter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TextStarter>();
            }
            return instance;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (skillDealer && readed == 1 && !skillDealded)
        {
            skillDealded = true;
            PlayerControls.Instance.waterSpellMax = 2;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && readed != 1)
        {
            TextImporter.Instance.curretLine = line;
            TextImporter.Instance.endLine = endline - 1;
            TextImporter.Instance.repeat = false;

            TextImporter.Instance.showF = showF;
            TextImporter.Instance.Enable();
            TextImporter.Instance.textStarterId = gameObject.GetInstanceID();


        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

            TextImporter.Instance.Disable();
        }
    }
}
