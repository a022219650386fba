/*
 * Holds the run state that other components read through the static instance. This includes level
 * tuning loaded in Awake from the saved level number, the distance travelled, and the death and
 * success flags. Update advances distance from speed, fills the slider and text, and ends levels
 * that have no boss. GameOver and Success stop spawning, clear enemies and swap canvases; Success
 * also advances the saved level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int level = 1;
    public Text killedText;
    public Text distanceText;
    public GameObject deadCanvas;
    public GameObject inGameCanvas;
    public GameObject successCanvas;
    public float speed = 1f;
    public float enemySpeed = 1f;
    public float enemyRate = 1.2f;
    public float diedEnemy;
    public float levelDistance = 500f;
    public float boosterHealth = 40f;
    public float bossHitCount = 150f;
    public float oneHitProb;
    public float twoHitProb;
    public float threeHitProb;
    public float fourHitProb;
    public float fiveHitProb;
    public float _distance;
    private float _speed;

    public bool isDiePlayer;
    public Slider levelCompleteSlider;
    
    
    private RoadCreator rm;
    /// <summary>
    /// Set by the first instance's Awake only; later instances do not replace it.
    /// </summary>
    public static GameManager instance = null;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        
        Time.timeScale = 1;
        GetLevelInfos();
        levelCompleteSlider.minValue = 0;
        // Set after GetLevelInfos so the slider range uses the loaded distance and reads full at
        // levelDistance.
        levelCompleteSlider.maxValue = levelDistance;

    }

    void GetLevelInfos()
    {
        DataManager dt = new DataManager();
        // Levels are one-based and default to 1 when nothing is saved; LoadData indexes level - 1.
        level =  PlayerPrefs.GetInt("level",1);
        MyLevelInfos myLevel = dt.LoadData(level);
        speed = myLevel.speed;
        enemySpeed = myLevel.enemySpeed;
        enemyRate = myLevel.enemyRate;
        levelDistance = myLevel.distance;
        boosterHealth = myLevel.boosterHealth;
        bossHitCount = myLevel.bossHitCount;
        oneHitProb = myLevel.oneHitProb;
        twoHitProb = myLevel.twoHitProb;
        threeHitProb = myLevel.threeHitProb;
        fourHitProb = myLevel.fourHitProb;
        fiveHitProb = myLevel.fiveHitProb;
    }

    public bool isSuccess;
    // Update is called once per frame
    void Update()
    {
        calculateValues();
        distanceText.text = Mathf.RoundToInt(_distance).ToString();
        // Only levels whose bossHitCount is exactly 0 finish here; the others finish when
        // EnemyCreator sees the boss destroyed.
        if (_distance >= levelDistance && bossHitCount.Equals(0f) && !isSuccess)
        {
            
            Success();
        }
    }
    private void calculateValues()
    {
        // Distance grows 10 units per second per unit of speed: speed 1.3 adds 13 per second. After a
        // death it stops.
        _speed = isDiePlayer ? 0 : speed * 10;
        _distance += _speed * Time.deltaTime;
        setScreenTexts();
    }

    private void setScreenTexts()
    {
        levelCompleteSlider.value = _distance;
    }


    public void GameOver()
    {
        isDiePlayer = true;
        VibrationClass.Vibrate();
        inGameCanvas.SetActive(false);
        deadCanvas.SetActive(true);
        // Removing EnemyCreator stops booster and boss checks; enemies already present are
        // destroyed directly.
        Destroy(GetComponent<EnemyCreator>());
        
        EnemyAI[] enemyAiComps = FindObjectsOfType<EnemyAI>();

        foreach (EnemyAI ai in enemyAiComps)
        {
            Destroy(ai.gameObject);
        }
    }

    public void Success()
    {
        isSuccess = true;
        Destroy(GetComponent<EnemyCreator>());
        EnemyAI[] enemyAiComps = FindObjectsOfType<EnemyAI>();

        foreach (EnemyAI ai in enemyAiComps)
        {
            Destroy(ai.gameObject);
        }
        
        killedText.text = Mathf.RoundToInt(diedEnemy).ToString();
        inGameCanvas.SetActive(false);
        successCanvas.SetActive(true);
        
        // Increments the stored level rather than the level field.
        PlayerPrefs.SetInt("level",PlayerPrefs.GetInt("level",1)+1);
    }

    public void RestartGame()
    {
        // Going back one build index returns to the scene that MenuManager advanced from.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
}
