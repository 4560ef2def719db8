/*
 * Each time the game-over panel is enabled, it records and posts the high score and fills the
 * score, best and coin labels. It also banks the run's coins, shows the unlock prompt when the
 * wallet can pay the lottery price, and may show an interstitial ad. OpenLottery points the menu
 * at the lottery screen and loads the menu scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public UILabel scoreValue;
    public UILabel bestValue;
    public UILabel newBest;
    public UILabel coinsValue;
    public Transform coinSprite;
    public TweenPosition dataTween;

    public GameObject unlockCharacter;

    void OnEnable()
    {
        // This comparison has to run before HighScore is overwritten, because afterwards Points
        // can no longer exceed it.
        bool newRecord = (Character.Points > Global.HighScore);

        if (Character.Points > Global.HighScore)
            Global.HighScore = Character.Points;

        //Post to the HighScore cloud
        SocialManager.Instance.PostScore((int)Global.HighScore);

        Debug.Log("HighScore: " + Global.HighScore.ToString());

        scoreValue.text = string.Format("{0}m", Character.Points);
        bestValue.text = string.Format("{0}m", Mathf.Max(Character.Points, Global.HighScore));
        newBest.enabled = newRecord;
        
        Wallet.AddFunds (Character.Coins);

        int coins = Character.Coins;
        // With DoubleCoins the run's coins are added a second time and the label shows the doubled
        // count, so 30 collected shows 60.
        if (ItemPremium.DoubleCoins)
        {
            Wallet.AddFunds(Character.Coins);
            coins *= 2;
        }

        coinsValue.text = string.Format ("{0}", coins);

        // This places the coin icon 5 units past the label's width so it sits right after the
        // number.
        coinSprite.localPosition = coinsValue.transform.localPosition + new Vector3(coinsValue.width + 5, 0, 0);

        if (Wallet.TotalFunds >= Lottery.price)
        {
            dataTween.PlayForward();
            unlockCharacter.SetActive(true);
        }

        if (!ItemPremium.RemoveAds)
        {
            //Show ads 90 seconds after the last time it has shown and only after death
            if (Time.time - GameController.lastTimeShowAd > GameController.Instance.timeToShowAd && AdMobHelper.IsInterstitialReady)
            {
                AdMobHelper.ShowInterstitial();
                // The interval restarts only when an ad is actually shown, so a missing ad leaves
                // the next game eligible.
                GameController.lastTimeShowAd = Time.time;
            }
        }
	}

    public void OpenLottery()
    {
        MenuController.gotoScreen = MenuController.Screens.Lottery;
        GameController.Instance.GoToMenu();
    }
}
