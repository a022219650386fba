/*
 * Moves an enemy toward the tagged Player every physics step, scaled by the level's enemySpeed,
 * and ends the game when it comes within 1.5 units. Needs an Animator on the same object.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    private GameObject player;
    public float rotSpeed = 5f;
    public float moveSpeed = 5f;
    public float offset = 3f;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        GoToPlayer();   
    }

    private void GoToPlayer()
    {
        GetComponent<Animator>().speed = GameManager.instance.enemySpeed;
        
      
        // Inside 1 unit the enemy stops without calling GameOver, so only the band from 1 to 1.5
        // units triggers it.
        if (Vector3.Distance(transform.position, player.transform.position) < 1)
        {
           
            return;
        }
        
        if (Vector3.Distance(transform.position, player.transform.position) < 1.5)
        {
            GameManager.instance.GameOver();
        }
        // Once the enemy is no further ahead than offset on z, it moves 2.2 times faster:
        // moveSpeed 5 becomes 11. Translate is local, and the rotation below keeps it facing the
        // player.
        if (transform.position.z <= (player.transform.position.z + offset))
        {
            var newMoveSpeed = moveSpeed * 2.2f;
            transform.Translate(0, 0, GameManager.instance.enemySpeed * newMoveSpeed * Time.deltaTime);
        }
        else
        {
            transform.Translate(0, 0, GameManager.instance.enemySpeed * moveSpeed * Time.deltaTime);
        }

       
        Vector3 targetDir = (player.transform.position - this.transform.position).normalized;
        Quaternion rot = new Quaternion();
        rot.SetLookRotation(targetDir);
        this.transform.rotation = rot;
        
    }
}
