/*
 * Keeps one interstitial ad across scene loads: Start initializes the ads SDK, creates the ad and
 * requests it, and Show displays it when loaded, then requests another.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {

    private void Start()
    {
        m_loadShowStart = false;
        // If another object of this type exists, this copy destroys its game object and returns
        // before initializing anything.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        Initialize();
        DontDestroyOnLoad(this);
        Load();
    }
    private void Initialize()
    {
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        m_ad = new InterstitialAd(gameOverAD);
    }
    //インターステイシャル広告を表示 -インターステイシャル-
    public void Show()
    {
        if (m_ad.IsLoaded())
        {
            m_ad.Show();
        }
        // A new request is made whether or not an ad was shown.
        Load();
    }
    private const string m_banner = "";
    private const string gameOverAD = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    //ゲームオーバー時に表示する広告
    private InterstitialAd m_ad;
    private bool m_loadShowStart;
    public void Load()
    {
        //広告の読込
        m_ad.LoadAd(new AdRequest.Builder()
        .Build());
    }
    // Update is called once per frame
    private void Update () {
	
	}
}
