/*
 * Shows an AdMob bottom banner and interstitials unless a no-ads flag is saved in PlayerPrefs.
 * Awake reads that flag and preloads one interstitial, and each interstitial shown starts loading
 * the next. Whether the banner is wanted (isShowBanner) is kept apart from a temporary hide, so
 * lifting the hide brings the banner back only if it was wanted. BuyShopItem saves the flag and
 * hides the banner.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The AdMob banner and interstitial; after a paid purchase no ad is shown again.
/// </summary>
public class AdmobAdsManager : MonoBehaviour
{
    private string bannerId = "YOUR_ADMOB_BANNER_ID";
    private string interstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string KeyNoAds = "NoAds";

    private BannerView banner;
    private InterstitialAd interstitial;
    private bool isNoAds;
    private bool isShowBanner;
    private bool isHideTemporary;

    private static AdmobAdsManager instance = null;
    public static AdmobAdsManager Instance
    {
        get { return instance; }
        set { }
    }

    void Awake()
    {
        // Only the first instance becomes Instance; later ones still read the flag and load their
        // own interstitial.
        if (instance == null) {
            instance = this;
        }
        // Only the key's presence counts; its stored value is never read.
        isNoAds = PlayerPrefs.HasKey(KeyNoAds);
        if (!isNoAds) {
            RequestInterstitial();
        }
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void ShowBanner()
    {
        // isShowBanner is left as it is, so TemporaryHide(false) can still bring the banner back
        // later.
        if (isNoAds || isHideTemporary) {
            return;
        }
        // The banner is loaded the first time it is wanted.
        if (banner == null) {
            banner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            banner.LoadAd(new AdRequest.Builder().Build());
        }
        banner.Show();
    }

    private void HideBanner()
    {
        if (banner != null) {
            banner.Hide();
        }
    }

    public void OnShowBaner()
    {
        isShowBanner = true;
        ShowBanner();
    }

    public void OnHideBaner()
    {
        isShowBanner = false;
        HideBanner();
    }

    /// <summary>
    /// Hides the banner while a tutorial runs; brings it back after if it was shown.
    /// </summary>
    public void TemporaryHide(bool isHide)
    {
        isHideTemporary = isHide;
        if (isHide) {
            HideBanner();
        } else if (isShowBanner) {
            ShowBanner();
        }
    }

    public void OnShowIntertitialAds()
    {
        // isNoAds is checked first, so when no interstitial was requested in Awake, the null field
        // is never touched.
        if (!isNoAds && interstitial.IsLoaded()) {
            interstitial.Show();
            RequestInterstitial();
        }
    }

    public void BuyShopItem()
    {
        isNoAds = true;
        PlayerPrefs.SetInt(KeyNoAds, 1);
        HideBanner();
    }
}
