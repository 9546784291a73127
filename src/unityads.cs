/*
 * Wraps Unity Ads: Start initializes with the Android game ID, UnityAds shows the default
 * placement, and RewardAd shows the rewardedVideo placement and reports its status in popUp. A
 * finished rewarded view pays out by active scene: 10 coins in build scene 1, or the revived flag
 * in build scene 2, which player_controller turns into a scene reload.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class unityads : MonoBehaviour
{
    public Text popUp;
    public string androidGameID = "YOUR_ANDROID_GAME_ID";
    public string iosGameID = "YOUR_IOS_GAME_ID";

    void Start()
    {
        if (Advertisement.isSupported)
        {
            // The second argument turns on test mode.
            Advertisement.Initialize(androidGameID, true);

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void UnityAds()
    {
        // When no ad is ready nothing is shown and nothing is reported.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    public void RewardAd()
    {
        Debug.Log("Showing ad");
        popUp.text = "Rewarded ads";
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("ad ready");
            // HandleShowResult receives the outcome after the video closes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            popUp.text = "Rewarded ad is not ready";
            Debug.Log("Ad not ready");
        }
    }
    void HandleShowResult(ShowResult result)
    {
        Debug.Log("handling ads");
        if (result == ShowResult.Finished)
        {
            popUp.text = "Rewarded ad is watched";
            Debug.Log("Ad shown");
            // Any other scene gets no reward even for a finished view.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex(1))
            {
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 10);

            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByBuildIndex(2))
            {
                PlayerPrefs.SetInt("revived", 1);

            }
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
