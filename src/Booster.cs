using UnityEngine;

public class Booster : MonoBehaviour
{
    public GameObject exp;
    public float health = 40f;
    public void Start()
    {
        health = GameManager.instance.boosterHealth;
        
    }

    /// <summary>
    /// When health first reaches zero the explosion deals 120 damage to every EnemyAI present; the
    /// booster is removed 0.3 s later.
    /// </summary>
    public void Bang(float damageAmount)
    {
        health -= damageAmount;
        if (health <= 0 && health + damageAmount > 0)
        {
            Instantiate(exp,transform.position, Quaternion.identity,this.transform);
            EnemyAI[] enemyAiComp = FindObjectsOfType<EnemyAI>();

            foreach (EnemyAI ai in enemyAiComp)
            {
                ai.GetComponent<Health>().applyDamage(120f);
            }
            Destroy(this.gameObject,0.3f);
        }
    }
}
