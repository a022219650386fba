/*
 * Spawns the run's enemies, boosters and boss from the level values held by GameManager. Start
 * schedules spawnEnemy on a repeating timer, which rolls a weighted enemy type and places it
 * inside a cone ahead of the player. Update places up to two boosters, spawns one boss once the
 * level distance is passed, and reports success when that boss is gone.
 */
using UnityEngine;

public class EnemyCreator : MonoBehaviour
{
    public GameObject boosterPrefab;
    private GameObject player;
    private float oneHitProb;
    private float twoHitProb;
    private float threeHitProb;
    private float fourHitProb;
    private float fiveHitProb;
    public GameObject oneHitEnemy;
    public GameObject twoHitEnemy;
    public GameObject threeHitEnemy;
    public GameObject fourHitEnemy;
    public GameObject fiveHitEnemy;


    public GameObject boss50Hit;
    public GameObject boss100Hit;
    public GameObject boss150Hit;

    /// <summary>
    /// Latches that make each booster and the boss spawn once, since Update checks the thresholds
    /// every frame.
    /// </summary>
    private bool firstBoosterSpawned;
    private bool secondBoosterSpawned;
    private bool bossSpawned;
    private GameObject boss;
    
    /// <summary>
    /// Half-width in degrees of the spawn cone and its radius; both change when the boss appears.
    /// </summary>
    public float spawnAngle = 7.5f;
    public float areaDistance = 20f;
    public float rateOfEnemy = 0.5f;
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // First spawn comes after 2 seconds, then one every enemyRate seconds; GameManager's Awake
        // must already have loaded the level.
        InvokeRepeating("spawnEnemy",2,GameManager.instance.enemyRate);
        oneHitProb = GameManager.instance.oneHitProb;
        twoHitProb = GameManager.instance.twoHitProb;
        threeHitProb = GameManager.instance.threeHitProb;
        fourHitProb = GameManager.instance.fourHitProb;
        fiveHitProb = GameManager.instance.fiveHitProb;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.boosterHealth > 1)
        {
            if (GameManager.instance._distance > GameManager.instance.levelDistance/3 && !firstBoosterSpawned)
            {
                // Placed 30 units ahead and 0.5 up. With levelDistance 150, the first booster
                // appears past distance 50 and the second past 100.
                Instantiate(boosterPrefab, player.transform.position + new Vector3(0,0.5f,30), Quaternion.Euler(90,90,0));
                firstBoosterSpawned = true;
            }

            if (GameManager.instance._distance > GameManager.instance.levelDistance /3*2 && !secondBoosterSpawned)
            {
                Instantiate(boosterPrefab, player.transform.position + new Vector3(0,0.5f,30), 
                    Quaternion.Euler(90,90,0));
                secondBoosterSpawned = true;
                
            }
        }

        // A bossHitCount of 1 or less means no boss; with exactly 0, GameManager.Update ends the
        // level itself.
        if (GameManager.instance._distance > GameManager.instance.levelDistance && GameManager.instance.bossHitCount > 1 && !bossSpawned)
        {
            // From now on, regular enemies spawn a third as far away in a cone twice as wide: 20
            // units and 7.5 degrees become about 6.7 units and 15 degrees.
            areaDistance = areaDistance / 3;
            spawnAngle = spawnAngle * 2;
            // The hit count only chooses the prefab; any value other than 50, 100 or 150 falls
            // back to the 50-hit boss.
            if (GameManager.instance.bossHitCount.Equals(50f))
            {
                boss = Instantiate(boss50Hit, player.transform.position + new Vector3(0, 0, areaDistance),
                    Quaternion.Euler(0, 180, 0));
                bossSpawned = true;
            }
            else if (GameManager.instance.bossHitCount.Equals(100f))
            {
               boss =  Instantiate(boss100Hit, player.transform.position + new Vector3(0, 0, areaDistance),
                    Quaternion.Euler(0, 180, 0));
                bossSpawned = true;
            }
            else if (GameManager.instance.bossHitCount.Equals(150f))
            {
                boss = Instantiate(boss150Hit, player.transform.position + new Vector3(0, 0, areaDistance),
                    Quaternion.Euler(0, 180, 0));
                bossSpawned = true;
            }
            else // inspector ile zimbirtinca oyun düzgün çalışmayabilir
            {
                boss = Instantiate(boss50Hit, player.transform.position + new Vector3(0, 0, areaDistance),
                    Quaternion.Euler(0, 180, 0));
                bossSpawned = true;
            }
            
        }

        // Unity's overloaded null check turns true once the boss is destroyed. Success then
        // destroys this component, so this fires at most once.
        if (bossSpawned && boss == null)
        {
            GameManager.instance.isSuccess = true;
            GameManager.instance.Success();
        }
        
        
    }
    private void spawnEnemy()
    {
        GameObject enemyPre;
        switch (CalculateProbablity())
        {
            case 1:
                enemyPre = oneHitEnemy;
                break;
            case 2:
                enemyPre = twoHitEnemy;
                break;
            case 3:
                enemyPre = threeHitEnemy;
                break;
            case 4:
                enemyPre = fourHitEnemy;
                break;
            case 5:
                enemyPre = fiveHitEnemy;
                break;
            default:
                enemyPre = oneHitEnemy;
                break;
        }
        Quaternion spawnRotation = Quaternion.Euler(0, Random.Range(-spawnAngle, spawnAngle), 0);
        // The player's forward vector is rotated by the random yaw, then only the player's y and z
        // are added. With forward +z, radius 20 and a yaw of 5 degrees, the enemy lands about 1.7
        // units along x and 19.9 ahead.
        Vector3 pos = spawnRotation * player.transform.forward * areaDistance;
        Instantiate(enemyPre,pos + new Vector3(0,player.transform.position.y,player.transform.position.z),Quaternion.identity);
    }

    /// <summary>
    /// Rolls 0 to 99 against cumulative bands. With weights 40, 30, 20, 10, 0, a roll of 65 falls
    /// in 40–69 and returns 2. If the weights sum below 100, high rolls return -1, which spawnEnemy
    /// treats as a one-hit enemy.
    /// </summary>
    private int CalculateProbablity()
    {
        int a = Random.Range(0, 100);
        if (a < oneHitProb )
        {
            return 1;
        }
        else if (a < oneHitProb + twoHitProb)
        {
            return 2;
        }
        else if (a < oneHitProb + twoHitProb +threeHitProb)
        {
            return 3;
        }
        else if (a < oneHitProb + twoHitProb + threeHitProb + fourHitProb)
        {
            return 4;
        }
        else if (a < oneHitProb + twoHitProb + threeHitProb + fourHitProb +
                         fiveHitProb)
        {
            return 5;
        }
        return -1;
    }

}
