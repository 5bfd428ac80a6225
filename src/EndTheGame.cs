using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// Once Skull is destroyed, shows the preloaded interstitial if one is ready, then loads scene 14
/// after the ad closes.
/// </summary>
public class EndTheGame : MonoBehaviour {

    public GameObject Skull;
	public GameObject LoadLevel;

    InterstitialAd interstitial;
    bool once;
    bool once1;
    bool end;

    void Start() {
        // The ad is requested at start so it may be ready by the time Skull is gone.
        StartAdd();
        end = true;
    }

    private void StartAdd()
    {
        // Initialize an InterstitialAd.

        interstitial = new InterstitialAd("YOUR_AD_UNIT_ID");
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
    void showAdd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed load sets end, so the scene change is not held back.
        end = true;
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // A loaded ad holds the scene change until the ad is closed.
        end = false;
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        end = true;
    }


    // Update is called once per frame
    void Update () {

        if(Skull == null)
        {
            // once and once1 keep the ad and the scene change to one each.
            if (!once)
            {
                showAdd();
                once = true;
            }
                if (end && !once1)
            {
                StartCoroutine(End());
                once1 = true;
            }

        }
	}

    IEnumerator End()
    {
        // A 2-second pause before the ad is released and scene 14 loads.
        yield return new WaitForSeconds(2);
        interstitial.Destroy();
        LoadLevel.SetActive(true);
        LoadLevel.GetComponent<LoadingCyrcle>().ChangeScene(14);
    }
}
