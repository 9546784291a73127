/*
 * Launches one rocket per click, not while held and with no rate limit, during a dash above the
 * lowest 112 pixels, once the rocket button and rocket flag are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class rocket_holder : MonoBehaviour
{
    public GameObject rocket;
    public player_controller player ;
    void Start()
    {
          
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (player.move && player.rocket.interactable && player_controller.rocketb)
            {
                if (Input.mousePosition.y > 112)
                {
                    Instantiate(rocket, transform.position, transform.rotation);
                }

            }
        }
    }
    public void Set_rocket()
    {
        PlayerPrefs.SetString("lastCheck", "rocket");
    }
}
