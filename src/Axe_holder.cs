using UnityEngine;
using UnityEngine.UI;
public class Axe_Holder : MonoBehaviour
{
    public player_controller player;
    public GameObject axe;

    // Start is called before the first frame update
    void Start()
    {
        axe.SetActive(false);
        
    }

    // Update is called once per frame
    void Update()
    {

        // Checked every frame: the axe shows only while the player's axe button is interactable
        // and axeb is set.
        if (player.axe.interactable == true && player_controller.axeb == true)
        {
            axe.SetActive(true);
        }
        else
        {
            axe.SetActive(false);
        }


    }
    public void Set_Axe()
    {
        PlayerPrefs.SetString("lastCheck", "axe");
    }
}
