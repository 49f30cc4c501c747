/*
 * Wraps Unity Ads: it initializes the service when the device has network access, shows an ad for
 * a placement, pauses game time while the ad plays, and turns the show result into one of three
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

[Serializable]
public class AdvertEvent : UnityEvent
{

}

public class Scr_MoneyMaker : MonoBehaviour
{
    public AdvertEvent m_advertFinished;
    public AdvertEvent m_advertSkipped;
    public AdvertEvent m_advertError;


    public string gameID = "YOUR_UNITY_ADS_GAME_ID";


    void Awake()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The second argument turns on test mode.
            Advertisement.Initialize(gameID, true);
        }
    }

    public void ReInitialize()
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            Advertisement.Initialize(gameID, true);
        }
    }

    public void ShowAd(string zone = "")
    {
        // An empty zone becomes null, so Unity Ads uses its default placement.
        if(string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if(Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
            StartCoroutine(WaitForAd());
        }
        else
        {   
            // An ad that is not ready is reported through the same event as a failed show.
            m_advertError.Invoke();
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        switch(result)
        {
            case ShowResult.Finished:
            m_advertFinished.Invoke();
            break;

            case ShowResult.Skipped:
            m_advertSkipped.Invoke();
            break;

            case ShowResult.Failed:
            m_advertError.Invoke();
            break;
        }
    }

    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        // One frame passes before isShowing is polled; yield return null resumes every frame, so
        // the loop keeps running while timeScale is 0.
        yield return null;

        while(Advertisement.isShowing)
        {
            yield return null;
        }

        Time.timeScale = currentTimeScale;
    }
}
