/*
 * Turns this object about its vertical axis by how far the held left mouse button has been dragged
 * sideways, fires rate-limited bullets, and marks the nearest EnemyAI within ten degrees of its
 * facing. Update records the press and the drag start, and FixedUpdate reads that shared state
 * each physics step to rotate, shoot and pick a target. Shoot reads the enemy field, so it aims at
 * the target chosen in the previous step. After release, the object eases back to zero rotation.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject bulletPrefab;
    public GameObject targetPrefab;
    public Transform firePoint;
    public Transform rayOrigin;
    public float rayDistance = 20f;
    public float rotSpeed = 5f;
    public float shootFrequency = 0.3f;
    
    private float screenWidth;
    private float startPoint;
    private float lastMousePosition;
    private bool isMouseDown;

    GameObject enemy;

    private float speedOfBullet = 2500f;

    private float elapsedTime;
    private float nextFire;

    void Start()
    {
        screenWidth  = Screen.width;
        // Until the first press, the drag reference is the screen's horizontal centre.
        startPoint = screenWidth / 2;
        lastMousePosition = startPoint;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Only the first frame of a press sets the drag origin, so later drag distance is
            // measured from where the press began.
            if(!isMouseDown)
            {
                isMouseDown = true;
                startPoint = Input.mousePosition.x;
                lastMousePosition = startPoint;
            }
        }
        else
        {
            isMouseDown = false;
        }

        
    }

    private void FixedUpdate()
    {
        if(isMouseDown)
        {
            Shoot();

            lastMousePosition = Input.mousePosition.x;
            float distance = lastMousePosition - startPoint;
            // A drag of half the screen width maps to 180 degrees; with a 1000-pixel screen,
            // dragging 250 pixels right gives 250 / 500 * 180 = 90 degrees.
            float angle = distance / (screenWidth / 2f) * 180.0f;
            Quaternion targetRotation = Quaternion.Euler(0.0f, angle, 0.0f);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotSpeed * Time.deltaTime);

            GameObject closest = null;
            enemy = null;
            // Enemies 100 units or farther away are never picked.
            float closestDistance = 100;
            foreach (EnemyAI go in FindObjectsOfType<EnemyAI>())
            {
                // Only enemies whose direction is within ten degrees either side of the forward
                // direction count as candidates.
                float enemyAngle = Vector3.SignedAngle(go.transform.position - transform.position, transform.forward, Vector3.up);
                if (enemyAngle <= 10.0f)
                {
                    if (enemyAngle >= -10.0f)
                    {
                        float curDistance = Vector3.Distance(go.transform.position, transform.position);
                        if (curDistance < closestDistance)
                        {
                            closestDistance = curDistance;
                            closest = go.gameObject;
                        }
                    }
                }
            }
                
            enemy = closest;

            if (enemy != null)
            {
                targetPrefab.SetActive(true);
                // The marker is placed 1.2 units below the chosen enemy.
                targetPrefab.transform.position = enemy.transform.position - new Vector3(0.0f, 1.2f, 0.0f);
            }     
            else
			{
                targetPrefab.SetActive(false);
            }
            
            
        }
		else
		{
            Quaternion targetRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotSpeed * Time.deltaTime);
        }

    }

    private void Shoot()
    {
        elapsedTime = Time.time;

        // nextFire starts at zero, so the first shot comes on the first step after time zero;
        // later shots are at least shootFrequency seconds apart.
        if (elapsedTime > nextFire)
        {

            GameObject bullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);
            if (enemy == null)
			{
                // With no target, the bullet flies forward with a small random sideways spread of
                // up to 0.05 on world x.
                bullet.GetComponent<Rigidbody>().velocity = (firePoint.forward + new Vector3(Random.Range(-0.05f, 0.05f), 0, 0)) * Time.deltaTime * speedOfBullet;
            }
         
			else
			{
                Vector3 directionOfEnemy = (enemy.transform.position - firePoint.position).normalized;
                Quaternion rotationOfEnemy = new Quaternion();
                rotationOfEnemy.SetLookRotation(directionOfEnemy);
                bullet.transform.rotation = rotationOfEnemy;
                // Speed scales with the step length; at a 0.02-second step, 2500 * 0.02 gives 50
                // units per second.
                bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * Time.deltaTime * speedOfBullet;
            }
                  

            Destroy(bullet, 2f);
            nextFire = elapsedTime + shootFrequency;
        }
    }
}
