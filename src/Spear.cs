/*
 * Spear projectile: plays its sound on spawn, flies right at 12 units per second, and removes
 * itself once past the object tagged destructor or after hitting an enemy, which also raises the
 * controller's collided flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spear : MonoBehaviour
{
    public GameObject destr;
    private AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
        transform.Translate(Vector3.right * 12 * Time.deltaTime);
        destr = GameObject.FindGameObjectWithTag("destructor");
        if(transform.position.x > destr.transform.position.x)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches by object name, not by tag as Sword does.
        if (collision.gameObject.name == "enemy")
        {   
            audio.Pause(); 
            player_controller.collided = true;
            Destroy(gameObject);
        }
    }
}
