/*
 * Moves scenery toward negative z at 30 times the shared game speed per second and destroys it
 * once it passes z = -5.
 */
using UnityEngine;

public class Buildings : MonoBehaviour
{
    public float speed = 5f;

    // Update is called once per frame
    void Update()
    {

        transform.position = new Vector3(transform.position.x, transform.position.y,transform.position.z - GameManager.instance.speed*Time.deltaTime*30);
        if (transform.position.z < -5f)
        {
            Destroy(this.gameObject);
        }
        
    }
}
