/*
 * Each physics step, picks the nearest collider inside a box ahead of the player and within 7.5
 * degrees of the fire point's forward, and exposes it as enemy for PlayerControllerV2. A sprite
 * indicator glides toward that target, or back to the player and hidden when there is none.
 */
using UnityEngine;

public class TargetFinder : MonoBehaviour
{
    public GameObject targetIndicator;
    public LayerMask m_LayerMask;
    public Transform firePoint;
    public Transform enemy;
    public float boxEdge = 35f;
    public float targetSpeed = 10f;
    void Start()
    {
    }

    private void FixedUpdate()
    {
        MyCollisions();
    }

    private void MyCollisions()
    {
        // Half-extents are localScale × boxEdge / 2, centred half a boxEdge ahead. With unit scale
        // and 35, the box covers 0 to 35 units ahead, matching the gizmo.
        Collider[] hitColliders = Physics.OverlapBox(gameObject.transform.position + new Vector3(0f,0f,boxEdge/2f), transform.localScale * boxEdge / 2f, Quaternion.identity, m_LayerMask);
        
        int i = 0;
        // Only targets closer than 100 units qualify, and enemy is cleared first so a target from
        // a previous step never carries over.
        float minDistance = 100f;
        enemy = null;
        while (i < hitColliders.Length)
        {
            Vector3 targetDir = (hitColliders[i].transform.position - firePoint.position).normalized;
            float signedAngle = Vector3.SignedAngle(targetDir, firePoint.transform.forward, Vector3.up);
            if (signedAngle < 7.5f && signedAngle > -7.5f)
            {
                float dis = Vector3.Distance(hitColliders[i].transform.position, firePoint.position);
                if (dis < minDistance)
                {
                    minDistance = dis;
                    enemy = hitColliders[i].transform;
                }
            }
            
            i++;
        }
        
        setTarget(enemy);
    }
    private void setTarget(Transform enemyPos)
    {
        if (enemyPos == null)
        {
            targetIndicator.transform.position = Vector3.MoveTowards(targetIndicator.transform.position, this.transform.position, Time.deltaTime*targetSpeed);
            targetIndicator.GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
        }
        else
        {
            targetIndicator.transform.position = Vector3.MoveTowards(targetIndicator.transform.position, enemyPos.position, Time.deltaTime*targetSpeed);
            targetIndicator.GetComponent<SpriteRenderer>().color = new Color(255,255,255,255);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(gameObject.transform.position + new Vector3(0f,0f,boxEdge/2f), transform.localScale * boxEdge);
    }
}
