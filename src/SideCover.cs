using UnityEngine;

/// <summary>
/// Shows both frame logos only on screens whose aspect ratio is 1.6 or narrower.
/// </summary>
public class SideCover : MonoBehaviour
{

    public GameObject topFrame;
    public GameObject botFrame;

    // Use this for initialization
    void Start()
    {
        topFrame.SetActive(true);
        botFrame.SetActive(true);

        // The casts keep the ratio from being cut down by integer division.
        bool isSmallScreen = (float)Screen.width / (float)Screen.height <= 1.6f;

        // logo
        topFrame.transform.Find("FrameLogo").gameObject.SetActive(isSmallScreen);
        botFrame.transform.Find("FrameLogo").gameObject.SetActive(isSmallScreen);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
