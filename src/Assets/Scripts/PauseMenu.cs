/*
 * Pause menu toggled with Space. Each frame, Pause applies the paused flag to the panel and to
 * Time.timeScale (0 while paused, 1 otherwise). It then toggles the flag, unless a load is running
 * or canPause is off. While paused, up and down cycle five entries, and F runs continue, restart,
 * options, main menu or quit. Other scripts read gamePaused to halt their own updates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private static PauseMenu instance;

    public bool gamePaused;
    public GameObject PausePanel;
    [SerializeField] public Image[] selectedImg;
    int selected;
    AudioSource PauseMenuSound;
    /// <summary>
    /// When false, Space does not toggle the pause.
    /// </summary>
    [SerializeField] public bool canPause = true;

    public static PauseMenu Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PauseMenu>();
            }
            return instance;
        }
    }


    void Start()
    {
        PauseMenuSound = PausePanel.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        Pause();
    }

    void Pause()
    {
        // The flag is applied before the Space check, so a toggle reaches the panel and the time
        // scale on the next frame.
        if (gamePaused)
        {
            PausePanel.SetActive(true);
            Time.timeScale = 0;

        }
        else
        {
            PausePanel.SetActive(false);
            Time.timeScale = 1;
        }

        if (Input.GetKeyDown(KeyCode.Space) && !Loading.Instance.isLoading && canPause) gamePaused = !gamePaused;

        if (gamePaused)
        {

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
            if (Input.GetKeyDown(KeyCode.DownArrow) && !Loading.Instance.isLoading)
            {
                PauseMenuSound.Play();
                // The selection wraps over 0..4: down from 4 goes to 0, and up from 0 goes to 4.
                if (selected < 4)
                {

                    selected += 1;
                }
                else
                {
                    selected = 0;

                }


            }
            else if (Input.GetKeyDown(KeyCode.UpArrow) && !Loading.Instance.isLoading)
            {
                PauseMenuSound.Play();
                if (selected > 0)
                {
                    selected -= 1;
                }
                else
                {
                    selected = 4;

                }
            }

            //selection du bouton
            if (gamePaused && Input.GetKeyDown(KeyCode.F) && !Loading.Instance.isLoading)
            {

                switch (selected)
                {
                    case 0:
                        Continue();

                        break;
                    case 1:
                        Restart();

                        break;
                    case 2:
                        Option();

                        break;
                    case 3:
                        Menu();

                        break;
                    case 4:
                        Quit();

                        break;
                }

            }


        }

    }

    void Continue()
    {

        // timeScale returns to 1 on the next frame's Pause call.
        gamePaused = !gamePaused;
    }
    void Restart()
    {
        // Restart keeps the persistent music playing and reloads the active scene by name.
        Loading.Instance.destroyMusic = false;
        string curScene = SceneManager.GetActiveScene().name;
        Loading.Instance.Load(curScene, 1.5f);
    }

    void Option()
    {
        // Loading runs on real time, so it proceeds with timeScale still at 0. The options and
        // main menu scripts set it back to 1.
        Loading.Instance.destroyMusic = true;
        Loading.Instance.Load("Options", 2.5f);
    }

    void Menu()
    {
        Loading.Instance.destroyMusic = true;
        Loading.Instance.Load("MainMenu", 2.5f);
    }

    void Quit()
    {
       
        Application.Quit();
    }
}
