/*
 * Each frame, this object is moved to the player's position plus a fixed offset, so it follows the
 * player.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public Transform playerPos;
    Vector3 cameraPosOff = new Vector3(0f, 3f, -10f); 

    void Start()
    {
        
    }

    void Update()
    {
        gameObject.transform.position = playerPos.position + cameraPosOff;
    }
}
