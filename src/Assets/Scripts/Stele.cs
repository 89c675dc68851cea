/*
 * Fills an image as the two linked text triggers are read. Each trigger whose readed becomes 1
 * raises the target by half, and Fill eases the image toward it. When the fill reaches exactly 1,
 * the player's readed counter goes up once.
 */
using UnityEngine;
using UnityEngine.UI;


public class Stele : MonoBehaviour
{

    private Image steleImage;
    [SerializeField] private Image steleImageFond;
    [SerializeField] private GameObject steleGere1;
    [SerializeField] private GameObject steleGere2;
    TextStarter SteleScript1;
    TextStarter SteleScript2;
    bool stele1Readed;
    bool stele2Readed;
    bool readed;
    float tmpValue;
    bool step1;
    bool step2;


    // Start is called before the first frame update
    void Start()
    {

        steleImage = gameObject.GetComponent<Image>();
        SteleScript1 = steleGere1.GetComponent<TextStarter>();
        SteleScript2 = steleGere2.GetComponent<TextStarter>();

        steleImage.fillAmount = 0;
        steleImageFond.color = new Color(steleImageFond.color.r, steleImageFond.color.g, steleImageFond.color.b, 0.5f);

    }

    // Update is called once per frame
    void Update()
    {
        Fill();
        if (SteleScript1.readed == 1 && !stele1Readed)
        {
            // Worked example: the first read with fill at 0 gives a target of 0.5, and the second,
            // with fill at 0.5, gives 1.
            tmpValue = steleImage.fillAmount + 0.5f;
            stele1Readed = true;
        }

        if (SteleScript2.readed == 1 && !stele2Readed)
        {
            tmpValue = steleImage.fillAmount + 0.5f;
            stele2Readed = true;
        }

    }

    void Fill()
    {

        // Lerp only approaches its target, so these one-time snaps finish each half: above 0.4 the
        // fill jumps to 0.5, and above 0.9 it jumps to 1.
        if (steleImage.fillAmount > 0.4f && !step1)
        {
            step1 = true;
            steleImage.fillAmount = 0.5f;
        }

        if (steleImage.fillAmount > 0.9f && !step2)
        {
            step2 = true;
            steleImage.fillAmount = 1f;
        }


        if (steleImage.fillAmount < tmpValue)
        {
            steleImage.fillAmount = Mathf.Lerp(steleImage.fillAmount, tmpValue, 5 * Time.deltaTime);
        }

        // Exactly 1 is reached only through the snap above, and readed stops the counter being
        // raised twice.
        if (steleImage.fillAmount == 1 && !readed)
        {
            readed = true;
            PlayerControls.Instance.readed++;
        }

    }

}
