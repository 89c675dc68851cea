/*
 * Fades a full-screen image between transparent and black. Fade sets the direction and length, and
 * starts progress at the matching end. Update then moves progress by deltaTime / duration each
 * frame and stops once it passes 0 or 1. Start opens each scene with a two-second fade out of
 * black.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{

    public static FadeManager Instance { set; get; }
    public Image fadeImage;
    private bool isTransition;
    private bool isShowing;
    private float duration;
    private float transition;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Fade(false, 2);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isTransition)
        {
            return;
        }
        transition += (isShowing) ? Time.deltaTime * (1 / duration) : -Time.deltaTime * (1 / duration);
        fadeImage.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, transition);

        if (transition > 1 || transition < 0)
        {
            isTransition = false;
        }
    }

    public void Fade(bool showing, float duration)
    {
        this.isShowing = showing;
        this.isTransition = true;
        this.duration = duration;
        this.transition = (isShowing) ? 0 : 1;
    }



}
