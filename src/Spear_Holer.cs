/*
 * Spawns spears while the mouse is held during a dash, with the pointer above the lowest 112
 * pixels, once the spear button is enabled and the spear flag is raised; at most one spear per
 * fireRate seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spear_Holer : MonoBehaviour
{
    public player_controller player;
    public GameObject spear;
    public float fireRate = 0.25f;
    private float nextFire;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (player.move == true)
            {
                if (player.spear.interactable == true)
                {
                    if (player_controller.spearb)
                    {
                        // The 112 pixel limit matches the controller's tap check, so taps in the
                        // bottom band never fire.
                        if (Input.mousePosition.y > 112 && Time.time > nextFire)
                        {
                            nextFire = Time.time + fireRate;
                            Instantiate(spear, transform.position, transform.rotation);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Writes the stored choice that the controller's Update switch turns into spearb on its next
    /// frame.
    /// </summary>
    public void Set_spear()
    {
        PlayerPrefs.SetString("lastCheck", "spear");
    }
}
