/*
 * Spawns shurikens at this object's position while the mouse is held during a dash, once the
 * shuriken button is enabled and the shuriken flag is raised; Set_shuriken makes shurikens the
 * stored choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shurikens_holder : MonoBehaviour
{
    public GameObject shuriken;
    public float fireRate = 0.25f;
    private float nextFire;
    public player_controller player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (player.move && player.shurikens.interactable && Time.time > nextFire && player_controller.shurikensb)
            {
                // With fireRate 0.25 this allows at most four shurikens per second of game time.
                nextFire = Time.time + fireRate;
                Instantiate(shuriken, transform.position, transform.rotation);
            }
        }
    }
    public void Set_shuriken()
    {
        PlayerPrefs.SetString("lastCheck", "shurikens");
    }
}
