using UnityEngine;

public class door : MonoBehaviour
{

    Animator anim;
    bool open;

    [SerializeField] string nextLevel;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        Open();
    }

    void Open()
    {
        if (open)
        {
            Time.timeScale = 0;
            anim.SetTrigger("open");

        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (PlayerControls.Instance.key && PlayerControls.Instance.readed != 3)
            {
                TextImporter.Instance.curretLine = 30;
                TextImporter.Instance.endLine = 30;
                // repeat keeps TextImporter from marking any stele as read for this message.
                TextImporter.Instance.repeat = true;
                TextImporter.Instance.showF = false;
                TextImporter.Instance.Enable();
            }
            else if (!PlayerControls.Instance.key)
            {
                TextImporter.Instance.curretLine = 29;
                TextImporter.Instance.endLine = 29;
                TextImporter.Instance.repeat = true;
                TextImporter.Instance.showF = false;
                TextImporter.Instance.Enable();
            }
            else if (PlayerControls.Instance.key && PlayerControls.Instance.readed == 3)
            {
                open = true;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

            TextImporter.Instance.Disable();
        }
    }

    void NextLevel()
    {
        // Loading uses real time, so the next scene loads even with timeScale at 0.
        Loading.Instance.destroyMusic = true;
        Loading.Instance.Load(nextLevel, 1.5f);
    }
}
