/*
 * Keeps the 2D camera centred on the object named "Player", clamped to the xMin..xMax and
 * yMin..yMax box, and letterboxes the view to 16:9 once in Start. Update shakes the camera while
 * shakeTimer is zero or more. LateUpdate follows the player only once shakeTimer is negative, so
 * the two never move the camera in the same frame. Both stop while the game is paused or no pause
 * menu exists. Other code starts a shake through ShakeCamera.
 */
using UnityEngine;

public class Caméra : MonoBehaviour
{
    private static Caméra instance;
    [SerializeField] public float xMax, yMax, xMin, yMin;
    Transform target;
    float shakeTimer;
    float shakeAmount;

    public static Caméra Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Caméra>();
            }
            return instance;
        }
    }

    private void Start()
    {
        if (GameObject.Find("Player")) { target = GameObject.Find("Player").transform; }

        float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / Screen.height;
        // This is the window aspect divided by 16:9. On a 4:3 window it is 1.333 / 1.778 = 0.75,
        // so the viewport height shrinks to 0.75 with y = 0.125, leaving bars above and below.
        float scaleheight = windowaspect / targetaspect;
        Camera camera = GetComponent<Camera>();
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            // Wider than 16:9. On a 21:9 window scaleheight is about 1.31, so the width becomes
            // about 0.76 and x about 0.12, leaving bars at the sides.
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }
    private void LateUpdate()
    {
        if (PauseMenu.Instance != null && !PauseMenu.Instance.gamePaused && shakeTimer < 0)
        {
            // faire suivre la caméra sur le joueur
            transform.position = new Vector3(Mathf.Clamp(target.position.x, xMin, xMax), Mathf.Clamp(target.position.y, yMin, yMax), transform.position.z);
        }
    }

    private void Update()
    {
        if (PauseMenu.Instance != null && !PauseMenu.Instance.gamePaused && shakeTimer >= 0)
        {
            Vector2 random = Random.insideUnitCircle / 2 * shakeAmount;
            transform.position = new Vector3(transform.position.x + random.x, transform.position.y + random.y, transform.position.z);
            shakeTimer -= Time.deltaTime;
        }
    }

    public void ShakeCamera(float shakePower, float shakeDuration)
    {
        shakeAmount = shakePower;
        // A duration of 0 still gives one frame of shake, because Update checks shakeTimer >= 0.
        shakeTimer = shakeDuration;
    }
}
