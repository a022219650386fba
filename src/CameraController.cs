/*
 * Keeps the camera a fixed offset behind the player along z during play. Once GameManager reports
 * death or success, the camera moves toward diedPos at speed units per second while looking at the
 * player.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform diedPos;
    public Transform mainPos;
    Transform character;
    public float offset = 5f;
    public float speed = 10f;
    // Start is called before the first frame update
    void Start()
    {
        character = FindObjectOfType<PlayerControllerV2>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.isDiePlayer || GameManager.instance.isSuccess)
        {
            transform.position = Vector3.MoveTowards(transform.position, diedPos.position, Time.deltaTime * speed);
            transform.LookAt(character);
        }
        else
        {
            // Only z follows the player; x and y keep whatever the camera already had.
            transform.position = new Vector3(transform.position.x, transform.position.y, character.position.z - offset);
        }
    }

    private void FixedUpdate()
    {
    }
}
