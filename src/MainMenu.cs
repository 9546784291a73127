/*
 * Runs the main menu: each frame it shows the saved coin total and mirrors the saved audio setting
 * into the on/off icons and the global AudioListener pause, while button handlers play a click
 * sound and load scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour {


    public Text tcoins;
    public AudioClip clip;
    AudioSource source;
    public GameObject onn;
    public GameObject off;


    void Start () {
        source = GetComponent<AudioSource>();
        source.clip = clip;
        // Sets normal speed, whatever timeScale the previous scene left.
        Time.timeScale = 1f;
    }


    // Update is called once per frame
    void Update () {
        

        tcoins.text = "" + PlayerPrefs.GetInt("totalCoins").ToString();
        
        // audioLister 0, also the result when the key was never saved, means sound plays; 1 means
        // paused.
        if (PlayerPrefs.GetInt("audioLister") == 0)
        {
            off.SetActive(false);
            onn.SetActive(true);
            AudioListener.pause = false;
        }
        

        if (PlayerPrefs.GetInt("audioLister") == 1)
        {
            off.SetActive(true);
            onn.SetActive(false);
            AudioListener.pause = true;
        }
        
       


    }
    public void OnPlay()
    {
        source.Play();
        SceneManager.LoadScene("level_one");
    }

    public void SelectCharacters()
    {
        source.Play();
        SceneManager.LoadScene("characters");
    }
    public void Rate()

    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void Share()
    {
        source.Play();
    }
    public void AudioOn()
    {
        source.Play();

        // Stores 1, which Update reads as paused on the next frame.
        PlayerPrefs.SetInt("audioLister",1);

    }


    public void AudioOff()
    {
        source.Play();
        PlayerPrefs.SetInt("audioLister", 0);
    }
}
