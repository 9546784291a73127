/*
 * Fires arrows while the left button is held, if the player can move and the arrow button is
 * interactable and enabled, spawning one at this object's pose every fireRate seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class arrow_holder : MonoBehaviour
{
    private float nextFire;
    public float fireRate = 0.25f;
    public GameObject arrow;
    public player_controller player;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    

        if (Input.GetMouseButton(0) && player.move && player.arrow.interactable && player_controller.arrowb == true)
        {
            // 237 - 125 = 112, so presses in the bottom 112 pixels fire nothing.
            if (Input.mousePosition.y > 237.0f-125f)
            {
                if (Time.time > nextFire)
                {

                    nextFire = Time.time + fireRate;
                    Instantiate(arrow, transform.position, transform.rotation);
                    
                

                }

            }
        }
       
    }

    public void Set_arrow()
    {
        PlayerPrefs.SetString("lastCheck", "arrow");
    }
}
