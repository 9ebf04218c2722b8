/*
 * Top navigation bar. On Start it fills its labels and rank gauge with fixed starting values and
 * plays its slide-in tween. It also moves the back, home, coin and item widgets between two fixed
 * sets of x positions. setShowButtons places them at the inner positions immediately, while
 * setHideButtons waits 0.1 seconds before pushing them farther out. The back and home handlers
 * only forward to MenuMain.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;

public class MainNavigation : MonoBehaviour
{
    public GameObject BackButton;
    public GameObject HomeButton;
    public GameObject CoinIcon;
    public GameObject CoinText;
    public GameObject ItemIcon;
    public GameObject ItemText;

    // Parameter
    public GameObject rankText;
    public GameObject nameLabel;
    public GameObject stLabel;
    public GameObject spLabel;

    public GameObject rankGage;
    public GameObject stGage;
    public GameObject stGageTail;
    public GameObject spGage;
    public GameObject spGageTail;

    // Use this for initialization
    void Start()
    {
        initTexts();
        initGages();

        TweenPosition tw = GetComponent<TweenPosition>();
        tw.Play(true);
        tw.Reset();
    }

    //
    // Parameter
    //
    public void initTexts()
    {
        nameLabel.GetComponent<UILabel>().text = "NAME";
        rankText.GetComponent<UILabel>().text = "1";
        // Both the st and sp labels use a value/value format and start at 0/0.
        stLabel.GetComponent<UILabel>().text = "0" + "/" + "0";
        spLabel.GetComponent<UILabel>().text = "0" + "/" + "0";

        CoinText.GetComponent<UILabel>().text = "0";
        ItemText.GetComponent<UILabel>().text = "0";
    }

    public void initGages()
    {
        // The gauge starts half full; sliderValue ranges from 0 to 1.
        rankGage.GetComponent<UISlider>().sliderValue = 0.5f;
    }

    //
    // Animation
    //
    public void setShowButtons()
    {
        // Only x changes, while y and z are kept from the current position. Left-side widgets get
        // negative x and right-side widgets get positive x.
        BackButton.transform.localPosition = new Vector3(-432, BackButton.transform.localPosition.y, BackButton.transform.localPosition.z);
        HomeButton.transform.localPosition = new Vector3(436, HomeButton.transform.localPosition.y, HomeButton.transform.localPosition.z);
        CoinIcon.transform.localPosition = new Vector3(375, CoinIcon.transform.localPosition.y, CoinIcon.transform.localPosition.z);
        CoinText.transform.localPosition = new Vector3(345, CoinText.transform.localPosition.y, CoinText.transform.localPosition.z);
        ItemIcon.transform.localPosition = new Vector3(-371, ItemIcon.transform.localPosition.y, ItemIcon.transform.localPosition.z);
        ItemText.transform.localPosition = new Vector3(-337, ItemText.transform.localPosition.y, ItemText.transform.localPosition.z);
    }

    public void setHideButtons()
    {
        // The coroutine is started by name, so StopCoroutine("hide_buttons") could cancel it
        // during its delay.
        StartCoroutine("hide_buttons");
    }

    IEnumerator hide_buttons()
    {
        // After a 0.1 second delay, each widget moves farther from center than in setShowButtons.
        // For example, BackButton goes from -432 to -522 and HomeButton from 436 to 546.
        yield return new WaitForSeconds(0.1f);

        BackButton.transform.localPosition = new Vector3(-522, BackButton.transform.localPosition.y, BackButton.transform.localPosition.z);
        HomeButton.transform.localPosition = new Vector3(546, HomeButton.transform.localPosition.y, HomeButton.transform.localPosition.z);
        CoinIcon.transform.localPosition = new Vector3(438, CoinIcon.transform.localPosition.y, CoinIcon.transform.localPosition.z);
        CoinText.transform.localPosition = new Vector3(409, CoinText.transform.localPosition.y, CoinText.transform.localPosition.z);
        ItemIcon.transform.localPosition = new Vector3(-434, ItemIcon.transform.localPosition.y, ItemIcon.transform.localPosition.z);
        ItemText.transform.localPosition = new Vector3(-400, ItemText.transform.localPosition.y, ItemText.transform.localPosition.z);
    }

    //
    // Event
    //
    public void onBackButtonPress()
    {
        MenuMain.instance.onGotoBack();
    }

    public void onHomeButtonPress()
    {
        MenuMain.instance.onGoToMain();
    }
}
