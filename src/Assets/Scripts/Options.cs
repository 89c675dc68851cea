/*
 * Options screen with four entries: music volume, sfx volume, fullscreen and back. Arrows move the
 * selection while not editing, and F toggles edit mode, greying the highlight. While editing, held
 * arrows change the selected volume bar. The bars are copied into Music every frame. Choosing back
 * saves the settings and loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{

    private static Options instance;

    [SerializeField] public Image[] selectedImg;
    /// <summary>
    /// Index 0 is music and index 1 is sfx. The fill amounts are the live source of both volumes.
    /// </summary>
    [SerializeField] public Image[] audioFill;
    [SerializeField] public Text[] audioText;

    int selected;
    bool editing;
    [SerializeField] AudioSource[] OptionSound;

    public static Options Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Options>();
            }
            return instance;
        }
    }
    void Start()
    {
        // Saved volumes are loaded into Music first, then mirrored into the bars and their 0 to
        // 100 labels; for example, 0.75 shows as 75.
        SaveNLoad.LoadSettings();
        audioFill[0].fillAmount = Music.instance.music.volume; // music
        audioText[0].text = ((int)(audioFill[0].fillAmount * 100)).ToString();
        audioFill[1].fillAmount = Music.instance.sfxVolume; // sfx
        audioText[1].text = ((int)(audioFill[1].fillAmount * 100)).ToString();
    }
    void Update()
    {
        Option();
    }

    void Option()
    {
        Time.timeScale = 1;

        TextImporter.Instance.curretLine = selected + 5;

        TextImporter.Instance.endLine = selected + 5;
        TextImporter.Instance.repeat = false;

        TextImporter.Instance.showF = true;
        TextImporter.Instance.Enable();




        OptionSound[0].volume = Music.instance.sfxVolume;
        OptionSound[1].volume = Music.instance.sfxVolume;



        // Volume

        if (Music.instance.music != null)
        {
            // Copying every frame makes volume changes audible while they are edited.
            Music.instance.music.volume = audioFill[0].fillAmount;
            Music.instance.sfxVolume = audioFill[1].fillAmount;
        }



        foreach (Image img in selectedImg)
        {
            if (System.Array.IndexOf(selectedImg, img) == selected)
            {
                img.enabled = true;
            }
            else
            {
                img.enabled = false;
            }
        }

        //Selection par fleche
        if (Input.GetKeyDown(KeyCode.RightArrow) && !editing)
        {
            OptionSound[0].Play();
            if (selected < 3)
            {
                selected += 1;
            }
            else
            {
                selected = 0;

            }


        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) && !editing)
        {
            OptionSound[0].Play();
            if (selected > 0)
            {
                selected -= 1;
            }
            else
            {
                selected = 3;

            }
        }
        //selection du bouton
        if (Input.GetKeyDown(KeyCode.F) && !editing) // On rentre en mode edition
        {
            OptionSound[1].Play();
            // The else-if below keeps the same F press from entering and leaving edit mode in one
            // frame.
            editing = true;
            selectedImg[selected].color = Color.grey;

        }
        else if (Input.GetKeyDown(KeyCode.F) && editing) // On sort du mode edition
        {
            editing = false;
            selectedImg[selected].color = Color.white;
        }

        //Le volume
        if (editing && selected <= 1)
        {
            if (Input.GetKey(KeyCode.RightArrow))
            {
                // Unity clamps fillAmount to 0..1, so a held key stops at 0 or 100. Each step is
                // 0.01 per frame, so the rate depends on frame rate.
                audioFill[selected].fillAmount += 0.01f;
                audioText[selected].text = ((int)(audioFill[selected].fillAmount * 100)).ToString();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                audioFill[selected].fillAmount -= 0.01f;
                audioText[selected].text = ((int)(audioFill[selected].fillAmount * 100)).ToString();
            }
        }

        // fullscreen
        if (editing && selected == 2)
        {
            if (Input.GetKey(KeyCode.RightArrow))
            {
                Screen.fullScreen = true;
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                Screen.fullScreen = false;
            }
        }

        // Back
        if (editing && selected == 3)
        {
            // Back fires in the same frame F enters edit mode on it. Moving the selection to 2
            // stops later frames from calling Load again.
            selected = 2;
            Loading.Instance.destroyMusic = true;
            Loading.Instance.Load("MainMenu", 1.5f);
            SaveNLoad.SaveSettings();

        }

    }
}
