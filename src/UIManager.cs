using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [SerializeField]
    private Text resultText;
    /// <summary>
    /// Starts true, so the first ShowBanner call hides the banner and the next one shows it again.
    /// </summary>
    private bool bannerOn = true;

    private void Start()
    {
        // The first UIManager to run Start stays in Instance, and later ones never replace it.
        if (!Instance)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Display a rewarded video ad
    /// </summary>
    public void ShowVideo()
    {
        AdsManager.Instance.ShowRewardedVideo();
    }

    /// <summary>
    /// Display an interstitial ad
    /// </summary>
    public void ShowInterstitial()
    {
       AdsManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Change the result text(debug)
    /// </summary>
    /// <param name="result"></param>
    public void ChangeResultText(string result)
    {
        resultText.text = result;
    }

    /// <summary>
    /// Hide/show ad banner
    /// </summary>
    public void ShowBanner()
    {
        if(bannerOn)
        {
            AdsManager.Instance.ShowBanner(false);
            bannerOn = false;
        }
        else
        {
            AdsManager.Instance.ShowBanner(true);
            bannerOn = true;
        }
    }
}
