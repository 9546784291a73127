/*
 * Shows the saved coin total each frame and loads level_one from a button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class play_ : MonoBehaviour
{

    public Text text;

    // Update is called once per frame
    void Update()
    {

        text.text = PlayerPrefs.GetInt("totalCoins").ToString();
    }
    public void OnPlay()
    {

        SceneManager.LoadScene("level_one");
    }

}
