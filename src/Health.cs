using UnityEngine;

public class Health : MonoBehaviour
{
    public float health = 100f;
    

    /// <summary>
    /// Every hit buzzes for 100 ms; at zero or below the kill is counted and the object removed.
    /// </summary>
    public void applyDamage(float damagePoint)
    {
        health -= damagePoint;
        VibrationClass.Vibrate(100);
        if (health <= 0)
        {
            GameManager.instance.diedEnemy++;
            Destroy(this.gameObject);
        }
    }

    public bool isEnemyDie()
    {
        return health <= 0;
    }
}
