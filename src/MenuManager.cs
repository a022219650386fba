using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    // Start is called before the first frame update
    public Text levelText;
    void Start()
    {
        levelText.text = PlayerPrefs.GetInt("level",1).ToString();
    }

    public void LoadScene()
    {
        // The game scene must follow the menu in build order; restart in GameManager goes back one
        // index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }
}
