/*
 * Shows a loading screen and switches scenes. Load sets isLoading, shows the background and starts
 * LoadLevel. LoadLevel waits one real second, then loads the scene in the background with
 * activation held back. Once loading is done, it fills the bar at 1 / delai per unscaled second
 * and activates the scene when the bar reads 1. Unscaled time keeps this working while
 * Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    private static Loading instance;
    public GameObject loadingBg;
    public Image progressBar;
    public bool isLoading;
    public bool destroyMusic;
    bool destroyed;

    public static Loading Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Loading>();
            }
            return instance;
        }
    }

    private void Start()
    {
        isLoading = false;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Load(string sceneName, float delai)
    {
        isLoading = true;
        loadingBg.SetActive(true);

        StartCoroutine(LoadLevel(sceneName, delai));
    }

    IEnumerator LoadLevel(string scene, float delai)
    {
        yield return new WaitForSecondsRealtime(1f);
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            // While activation is held back, Unity's progress stops at 0.9, so this value means
            // the data is loaded.
            if (async.progress == 0.9f)
            {
                progressBar.fillAmount += Time.unscaledDeltaTime / delai;

                if (destroyMusic == true)
                {
                    // When destroyMusic is set, the persistent Music object is destroyed once,
                    // when the bar is half full.
                    if (!destroyed && progressBar.fillAmount > 0.5)
                    {
                        Destroy(Music.instance.gameObject);
                        destroyed = true;
                    }

                }


                if (progressBar.fillAmount == 1)
                {
                    async.allowSceneActivation = true;


                }
            }
            yield return null;
        }
    }
}
