using UnityEngine;

public class Health : MonoBehaviour
{
    public float health = 100f;
    

    /// <summary>
    /// Every hit buzzes for 100 ms; on reaching zero the kill is counted once and the object removed.
    /// </summary>
    public void applyDamage(float damagePoint)
    {
        health -= damagePoint;
        VibrationClass.Vibrate(100);
        if (health <= 0 && health + damagePoint > 0)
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
