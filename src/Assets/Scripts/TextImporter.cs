/*
 * Shows lines from a text asset in a shared text box. Callers set curretLine, endLine, repeat and
 * showF, then call Enable. Each frame the current line is displayed, and F advances to endLine,
 * then closes the box. At the last line with repeat off, the TextStarter on the "stele"-tagged
 * object whose instance ID equals textStarterId is marked as read.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextImporter : MonoBehaviour
{
    private static TextImporter instance;

    public GameObject textBox;
    public Text theText;

    public TextAsset textFile;
    public string[] textLine;

    public int curretLine;
    public int endLine;
    public bool canRead;

    public int textStarterId;

    public bool repeat;
    TextStarter script;
    [SerializeField] private Image Fbutton;
    public bool showF = true;

    public static TextImporter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TextImporter>();
            }
            return instance;
        }
    }


    void Start()
    {
        Disable();

        if (textFile != null)
        {
            textLine = (textFile.text.Split('\n'));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (showF == false)
            Fbutton.enabled = false;
        else
            Fbutton.enabled = true;
        // This runs even while the box is hidden, so curretLine must always be a valid index into
        // textLine.
        theText.text = textLine[curretLine];

        if (PauseMenu.Instance != null && !PauseMenu.Instance.gamePaused)
        {

            // Marking happens as soon as the last line shows, before F is pressed, and again every
            // frame it stays there.
            if (curretLine == endLine && !repeat)
            {
                GameObject[] steles = GameObject.FindGameObjectsWithTag("stele");
                foreach (GameObject stele in steles)
                {
                    // TextStarter stores its own GameObject's instance ID in textStarterId on
                    // entry.
                    if (stele.GetInstanceID() == textStarterId)
                    {
                        script = stele.GetComponent<TextStarter>();
                        script.readed = 1;
                    }
                }


            }
            // canRead is false after Disable, so F presses while the box is hidden do not advance
            // the line.
            if (Input.GetKeyDown(KeyCode.F) && canRead)
            {
                if (curretLine < endLine)
                {
                    curretLine += 1;
                }
                else
                {
                    Disable();
                }
            }
        }
    }

    public void Disable()
    {
        textBox.SetActive(false);
        canRead = false;
    }

    public void Enable()
    {
        textBox.SetActive(true);
        canRead = true;
    }

}
