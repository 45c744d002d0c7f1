/*
 * Trigger under the player. Touching a Scenario-tagged object clears the jumping animation flag
 * and lets MovePlayer jump again.
 */
using UnityEngine;

public class LandCheck : MonoBehaviour
{
    public GameObject player;

    public void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.gameObject.CompareTag("Scenario"))
        {
            player.GetComponent<Animator>().SetBool("IsJumping", false);
            player.GetComponent<MovePlayer>().canJump = true;
        }
    }

    void FixedUpdate()
    {

    }
}
