/*
 * On any collision, spawns an explosion effect parented to the crate and removes the crate 0.3 s
 * later.
 */
using UnityEngine;

public class Crates : MonoBehaviour
{
    public GameObject explosionEffect;
    
    private void OnCollisionEnter(Collision collision)
    {
        Instantiate(explosionEffect,transform.position,Quaternion.identity,this.transform); //destructible Crates
        Destroy(this.gameObject,0.3f);
    }
}
