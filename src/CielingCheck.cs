/*
 * Trigger on a probe above the player that forces a crouch while it overlaps an object tagged
 * Scenario. On entry it sets the crouch animation, disables MovePlayer's colliderToDisable, blocks
 * jumping and sets contacto, so releasing the crouch button does not stand the player up. On exit
 * it reverses all of that and resets the speed to walkforce.
 */
using UnityEngine;

public class CielingCheck : MonoBehaviour
{
    public GameObject player;
    public void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.CompareTag("Scenario"))
        {
            Debug.Log("LO VIO");
            player.GetComponent<Animator>().SetBool("IsCrouching", true);
            player.GetComponent<MovePlayer>().colliderToDisable.enabled = false;
            player.GetComponent<MovePlayer>().canJump = false;
            player.GetComponent<MovePlayer>().contacto = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Scenario"))
        {
            Debug.Log("LO VIO");
            player.GetComponent<Animator>().SetBool("IsCrouching", false);
            player.GetComponent<MovePlayer>().colliderToDisable.enabled = true;
            player.GetComponent<MovePlayer>().canJump = true;
            player.GetComponent<MovePlayer>().contacto = false;
            player.GetComponent<MovePlayer>().speedForce = player.GetComponent<MovePlayer>().walkforce;
        }
    }

    void FixedUpdate()
    {
        
    }
}
