/*
 * Routes a bullet's damage by the tag of what it hits: Enemy objects take it through Health and
 * Booster objects through Bang. The bullet is destroyed on either hit and survives any other
 * collision.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float damagePoint = 20f;
    private void OnCollisionEnter(Collision collision)
    {
       
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.GetComponent<Health>().applyDamage(damagePoint);
            Destroy(this.gameObject);
        }
        else if (collision.gameObject.tag == "Booster")
        {
            collision.gameObject.GetComponent<Booster>().Bang(damagePoint);
            Destroy(this.gameObject);
        }
    }
}
