/*
 * Rocket projectile moving right at one unit per second; touching an enemy-tagged collider raises
 * the controller's collided flag.
 */
using UnityEngine;

public class rocket_cont : MonoBehaviour
{
    public GameObject destr;
    void Update()
    {
        transform.Translate(Vector3.right * 1 *Time.deltaTime);
        destr = GameObject.FindGameObjectWithTag("destructor");
      
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "enemy")
        {
            player_controller.collided = true;
        }
    }
}
