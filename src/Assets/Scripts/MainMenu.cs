/*
 * Main menu with four entries: new game, continue, options and quit. Left and right arrows cycle
 * the selection, and F runs the chosen entry through Loading. The text box shows the label line
 * matching the selection. Each frame the menu also randomises the running heroes' animation speed
 * and swings four groups of background images back and forth. Nothing runs once a load has
 * started.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Highlight images, indexed like selected: 0 new game, 1 continue, 2 options, 3 quit.
    /// </summary>
    [SerializeField] public Image[] selectedImg;
    [SerializeField] public GameObject[] runningHero;
    [SerializeField] public Image[] left2Side;
    bool canReturn;
    [SerializeField] public Image leftMid;
    bool canReturnMid;
    [SerializeField] public Image[] Right2Side;
    bool canRightReturn;
    [SerializeField] public Image RightMid;
    bool canReturnRightMid;

    int selected;
    /// <summary>
    /// Index 0 plays on moving the selection and index 1 on confirming. Both follow the shared sfx
    /// volume every frame.
    /// </summary>
    [SerializeField] AudioSource[] MenuSound;
    float animdelay = 5;
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // Skipping the menu during a load means a second choice cannot start another load.
        if (!Loading.Instance.isLoading)
        {
            Menu();
        }




    }


    void Menu()
    {
        Time.timeScale = 1;
        TextImporter.Instance.curretLine = selected;
        TextImporter.Instance.endLine = selected;
        TextImporter.Instance.repeat = false;

        TextImporter.Instance.showF = true;
        TextImporter.Instance.Enable();

        MenuSound[0].volume = Music.instance.sfxVolume;
        MenuSound[1].volume = Music.instance.sfxVolume;



        // Activation des images au rythme du menu

        foreach (Image img in selectedImg)
        {

            // IndexOf returns the first match, so each image must appear only once for the
            // highlight to line up.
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
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MenuSound[0].Play();
            // The selection wraps: right from 3 goes to 0, and left from 0 goes to 3.
            if (selected < 3)
            {

                selected += 1;
            }
            else
            {
                selected = 0;

            }


        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MenuSound[0].Play();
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
        if (Input.GetKeyDown(KeyCode.F))
        {
            MenuSound[1].Play();



            switch (selected)
            {
                case 0:
                    NewGame();

                    break;
                case 1:
                    Continue();

                    break;
                case 2:
                    Options();

                    break;
                case 3:
                    Quit();

                    break;
            }

        }

        // Hero

        foreach (GameObject R_Hero in runningHero)
        {
            // One shared timer is decremented once per hero. With two heroes it runs out after
            // about 2.5 seconds, and only the hero being visited at that moment gets a new speed
            // before the reset.
            animdelay -= Time.deltaTime;
            if (animdelay <= 0)
            {
                // Integer Random.Range excludes the upper bound, so rnd is 0 or 1: an even chance
                // of double or normal speed.
                int rnd = Random.Range(0, 2);
                if (rnd == 0)
                {

                    R_Hero.GetComponent<Animator>().speed = 2;
                }
                else
                {
                    R_Hero.GetComponent<Animator>().speed = 1;
                }
                animdelay = 5;
            }

        }

        // Background
        foreach (Image leftImg in left2Side)
        {


            // Ping-pong on x. Images move right by 0.08 per frame until x reaches -13, then move
            // left until below -18. canReturn is shared by the whole array, so all images turn
            // together. Steps are per frame, so speed depends on frame rate.
            float tmp = leftImg.transform.position.x;
            if (tmp < -13 && !canReturn)
            {
                leftImg.transform.position = new Vector3(tmp += 0.08f, leftImg.transform.position.y, leftImg.transform.position.z);
            }
            else
            {
                canReturn = true;
                leftImg.transform.position = new Vector3(tmp -= 0.08f, leftImg.transform.position.y, leftImg.transform.position.z);
                if (tmp < -18)
                {
                    canReturn = false;
                }
            }
        }

        // The same ping-pong for the middle-left image, between -12.5 and -18 at 0.05 per frame.
        float tmpLeft = leftMid.transform.position.x;
        if (tmpLeft < -12.5f && !canReturnMid)
        {
            leftMid.transform.position = new Vector3(tmpLeft += 0.05f, leftMid.transform.position.y, leftMid.transform.position.z);
        }
        else
        {
            canReturnMid = true;
            leftMid.transform.position = new Vector3(tmpLeft -= 0.05f, leftMid.transform.position.y, leftMid.transform.position.z);
            if (tmpLeft < -18)
            {
                canReturnMid = false;
            }
        }



        // Mirror of the left side: x falls by 0.08 until it reaches 13, then rises until above 18.
        foreach (Image rightImg in Right2Side)
        {


            float tmp = rightImg.transform.position.x;
            if (tmp > 13 && !canRightReturn)
            {
                rightImg.transform.position = new Vector3(tmp -= 0.08f, rightImg.transform.position.y, rightImg.transform.position.z);
            }
            else
            {
                canRightReturn = true;
                rightImg.transform.position = new Vector3(tmp += 0.08f, rightImg.transform.position.y, rightImg.transform.position.z);
                if (tmp > 18)
                {
                    canRightReturn = false;
                }
            }
        }

        // Mirror of the middle-left image: between 12.5 and 18 at 0.05 per frame.
        float tmpRight = RightMid.transform.position.x;
        if (tmpRight > 12.5f && !canReturnRightMid)
        {
            RightMid.transform.position = new Vector3(tmpRight -= 0.05f, RightMid.transform.position.y, RightMid.transform.position.z);
        }
        else
        {
            canReturnRightMid = true;
            RightMid.transform.position = new Vector3(tmpRight += 0.05f, RightMid.transform.position.y, RightMid.transform.position.z);
            if (tmpRight > 18)
            {
                canReturnRightMid = false;
            }
        }



    }

    void NewGame()
    {
        Loading.Instance.destroyMusic = true;
        Loading.Instance.Load("Water1", 2.5f);
    }

    void Continue()
    {
        Loading.Instance.destroyMusic = true;
        // Loads the scene name stored under the "level" key, or "Water1" when nothing is stored.
        Loading.Instance.Load(PlayerPrefs.GetString("level", "Water1"), 2.5f);
    }

    void Options()
    {
        Loading.Instance.destroyMusic = true;
        Loading.Instance.Load("Options", 2.5f);
    }

    void Quit()
    {
        // Has no effect in the Unity editor, only in a built player.
        Application.Quit();
    }



}
