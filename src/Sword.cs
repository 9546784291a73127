/*
 * Sword attack: a click sets the animator's sword parameter to 1 and plays the sound, LateUpdate
 * sets it back to 0, and an enemy-tagged collider touching the sword raises the controller's
 * collided flag.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    private AudioSource audi;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        audi = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            anim.SetFloat("sword", 1);
            audi.Play();
        }
    }

    /// <summary>
    /// Animation is evaluated between Update and LateUpdate, so the animator sees 1 only on the
    /// click frame.
    /// </summary>
    private void LateUpdate()
    {
        ResetValue();
    }

    private void ResetValue()
    {
        anim.SetFloat("sword", 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "enemy")
        {
            player_controller.collided = true;
        }
    }
}
