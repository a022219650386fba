/*
 * Moves the player forward at GameManager.speed, aims a rotating top part from horizontal drags,
 * and fires while the pointer is held. Update only records the press state and the drag start x;
 * FixedUpdate does movement, aiming and shooting. On death, the body tips over and the animation
 * stops.
 */
using UnityEngine;

public class PlayerControllerV2 : MonoBehaviour
{
    public GameObject topSide;
    public float rotSpeed = 5f;
    public float moveSpeed = 10f;

    float screenWidth;
 
    float startPoint;
    float lastMousePosition;
    public float sensivity = 2;
 
    bool isMouseDown;

    public GameObject bulletPrefab;
    public Transform firePoint;
    public float shootFrequency = 0.3f;
    public Animator horseAnim;
    float speedOfBullet = 2500f;
    private float globalAngle;
    float elapsedTime;
    float nextFire;
    // Start is called before the first frame update
    void Start()
    {
        screenWidth = Screen.width;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (!isMouseDown)
            {
                isMouseDown = true;
                // The drag origin resets on each new press, so angles are measured from where this
                // touch began.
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
        if (GameManager.instance.isDiePlayer)
        {
            horseAnim.speed = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 90), Time.deltaTime*moveSpeed);
        }
        else
        {
            // With a boss ahead, speed shrinks by 5·Δt of itself each step, which is 10% per step
            // at 0.02 s, so the player halts near the boss.
            if (GameManager.instance._distance >= GameManager.instance.levelDistance && GameManager.instance.bossHitCount > 0)
            {
                GameManager.instance.speed = Mathf.Lerp(GameManager.instance.speed, 0, Time.deltaTime * 5f);
            }

            if (GameManager.instance.isSuccess)
            {
                // A lerp starting from 0 gives speed × 5·Δt, a tenth per 0.02 s step, so speed
                // collapses almost at once after success.
                GameManager.instance.speed = Mathf.Lerp(0f, GameManager.instance.speed, Time.deltaTime * 5);
            }


            transform.Translate(0, 0, GameManager.instance.speed * moveSpeed * Time.deltaTime);
            horseAnim.speed = GameManager.instance.speed;
            if (isMouseDown)
            {
                Shoot();
                lastMousePosition = Input.mousePosition.x;

                float diff = lastMousePosition - startPoint;
                // A drag of screenWidth / sensivity turns 180 degrees. With sensivity 2 on a
                // 1000-pixel screen, 250 pixels gives 90 degrees.
                float newAngle = diff / (screenWidth / sensivity) * 180;

                if (GetComponent<TargetFinder>().enemy == null)
                {
                    // Remembers the last free aim; the lock-on branch measures the drag against
                    // it.
                    globalAngle = newAngle;
                    // A zero drag gives the same rotation as the released rest pose below.
                    Quaternion rot = Quaternion.Euler(transform.rotation.x, newAngle - 90, -90);
                    topSide.transform.rotation = Quaternion.Slerp(topSide.transform.rotation, rot, rotSpeed * Time.deltaTime);
                }

                else
                {
                    lastMousePosition = Input.mousePosition.x;
                    // A drag more than 10 degrees away from the last free aim overrides the lock
                    // and steers freely instead.
                    if (newAngle - globalAngle < 10 && newAngle - globalAngle > -10)
                    {
                        Vector3 targetDir = (GetComponent<TargetFinder>().enemy.position - this.transform.position).normalized;
                        float signedAngle = Vector3.SignedAngle(targetDir, this.transform.forward, Vector3.up);
                        Quaternion rot = Quaternion.Euler(transform.rotation.x, -signedAngle - 90, -90);
                        topSide.transform.rotation = rot;
                    }
                    else
                    {
                        Quaternion rot = Quaternion.Euler(transform.rotation.x, newAngle - 90, -90);
                        topSide.transform.rotation = Quaternion.Slerp(topSide.transform.rotation, rot, rotSpeed * Time.deltaTime);
                    }
                }
            }
            else
            {
                Quaternion rot = Quaternion.Euler(transform.rotation.x, -90, -90);
                topSide.transform.rotation = Quaternion.Slerp(topSide.transform.rotation, rot, rotSpeed * Time.deltaTime);
            }
        }
    }

    void Shoot()
    {
        elapsedTime = Time.time;
        if (elapsedTime > nextFire)
        {
            GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
            // Velocity scales with Δt and game speed: 2500 × 0.02 × 1 = 50 units per second. The
            // bullet is removed after 2 s.
            bullet.GetComponent<Rigidbody>().velocity = firePoint.forward * Time.deltaTime * speedOfBullet * GameManager.instance.speed;
            Destroy(bullet, 2f);
            // Allows at most one bullet per shootFrequency seconds of game time.
            nextFire = elapsedTime + shootFrequency;
        }
    }
}
