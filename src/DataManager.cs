/*
 * Reads per-level tuning values from a JSON file in StreamingAssets and returns the entry for a
 * one-based level number. On Android the file is fetched through WWW with a busy wait, because
 * StreamingAssets sits inside the package there; elsewhere it is read directly from disk.
 * MyLevelInfos holds one level's values. MyLevelObject wraps the list, because JsonUtility needs
 * an object at the top level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;

using System.IO;
public class DataManager : MonoBehaviour
{
    private string filePath;
    private string fileName = "MyLevels.json";
    private MyLevelObject myObject = new MyLevelObject();   

    void Start()
    {
        filePath = Application.streamingAssetsPath + "/"+ fileName;
    }
    public MyLevelInfos LoadData(int index) // get level variables from Json File
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string filepath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
            WWW reader = new WWW(filepath);
            while (!reader.isDone) { }
            string androidJson = reader.text;
            reader.Dispose();
            myObject = JsonUtility.FromJson<MyLevelObject>(androidJson);
            // Level 1 maps to index 0, and a level beyond the list count throws
            // ArgumentOutOfRangeException.
            return myObject.levelObject[index - 1];
        }
        filePath = Application.streamingAssetsPath + "/" + fileName;
        string levelJson = File.ReadAllText(filePath);
        myObject = JsonUtility.FromJson<MyLevelObject>(levelJson);
        return myObject.levelObject[index - 1];
    }
    /// <summary>
    /// Appends two sample levels to myObject and overwrites the file with them; filePath must
    /// already have been set by Start.
    /// </summary>
    private void SaveData()
    {
        MyLevelInfos myLevel1 = new MyLevelInfos();
        myLevel1.speed = 1f;
        myLevel1.distance = 100f;
        myLevel1.enemyRate = 1.5f;
        
        MyLevelInfos myLevel2 = new MyLevelInfos();
        myLevel2.speed = 1.3f;
        myLevel2.distance = 150f;
        myLevel2.enemyRate = 1.2f;
        
        myObject.levelObject.Add(myLevel1);
        myObject.levelObject.Add(myLevel2);
        
        string json = JsonUtility.ToJson(myObject,true);
        File.WriteAllText(filePath, json);
        
    }
}

[System.Serializable]
public class MyLevelInfos
{
    public int level;
    public float speed;
    public float enemySpeed;
    public float enemyRate;
    public float distance;
    public float boosterHealth;
    public float bossHitCount;
    public float oneHitProb;
    public float twoHitProb;
    public float threeHitProb;
    public float fourHitProb;
    public float fiveHitProb;
}

[System.Serializable]
public class MyLevelObject
{
    public List<MyLevelInfos> levelObject = new List<MyLevelInfos>();
}
