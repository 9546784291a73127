/*
 * Shows a tick when the tiger is the active character and not the wolf, and lets the player pick
 * the tiger once it is unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player_Manager : MonoBehaviour
{
    public Image tick;
    void Start()
    {
        tick.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("activetiger") == 1 && PlayerPrefs.GetInt("activewolf") == 0)
        {
            tick.enabled = true;
        }
    }

    public void SelectTiger()
    {
        // Only an unlocked tiger can be selected; selecting it clears the wolf flag and loads
        // build scene 0.
        if (PlayerPrefs.GetInt("tigerunlocked") == 1)
        {
            PlayerPrefs.SetInt("activetiger", 1);
            PlayerPrefs.SetInt("activewolf", 0);
            SceneManager.LoadScene(0);
        }
    }
}
