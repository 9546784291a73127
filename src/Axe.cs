/*
 * Swings the axe on left click, at most once per fireRate seconds, and flags player_controller
 * when an enemy touches it; LateUpdate clears the "axe" float every frame, so Update's value of 1
 * is a one-frame pulse.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
    

    AudioSource audi;
    Animator anim;
    private float nextFire;
    public float fireRate = 0.5f;

    // Use this for initialization
    void Start()
    {
        audi = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("axe"))
        {
            transform.rotation = Quaternion.identity;
        }

        if (Input.GetMouseButtonDown(0))
        {

            // With fireRate 0.5, a click at time 3.0 blocks further swings until after 3.5.
            if (Time.time > nextFire)
            {
                nextFire = Time.time + fireRate;
                anim.SetFloat("axe", 1);
                audi.Play();
                
            }

        }

             

    }
    private void LateUpdate()
    {
        ResetValue();
    }
    void ResetValue()
    {
        anim.SetFloat("axe", 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "enemy")
        {


           player_controller.collided = true;

        }
        
    }
}
