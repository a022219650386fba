/*
 * A component whose physics-step callback is empty, so it adds no behaviour.
 */
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
    private void FixedUpdate()
    {
    }
}
