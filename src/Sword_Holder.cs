/*
 * Shows the sword object only while its button is enabled and the sword flag is raised, rechecked
 * every frame; Set_sword makes the sword the stored choice.
 */
using UnityEngine;

public class Sword_Holder : MonoBehaviour
{
    public player_controller player;
    public GameObject sword;
    void Start()
    {
        sword.SetActive(false);
    }

    void Update()
    {
        if (player.sword.interactable == true && player_controller.swordb)
        {
            sword.SetActive(true);
        }
        else
        {
            sword.SetActive(false);
        }
    }
    public void Set_sword()
    {
        PlayerPrefs.SetString("lastCheck", "sword");
    }
}
