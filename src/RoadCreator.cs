/*
 * Keeps three road tiles end to end along z, each as long as the ground's renderer depth. When the
 * player passes a full tile beyond the rearmost tile, that tile jumps three lengths ahead. The
 * array then rotates so roads[0] is the rearmost again.
 */
using UnityEngine;

public class RoadCreator : MonoBehaviour
{
   public GameObject asphaltScenePrefab;
   public GameObject ground;
   private Transform[] roads;
   public Transform player;
   private float roadRange;
   private void Start()
   {
      roads = new Transform[3];
      roadRange = ground.GetComponent<Renderer>().bounds.size.z;
      for (int i = 0; i < 3; i++)
      {
         var pos = new Vector3(0,0,i * roadRange);
         var g = Instantiate(asphaltScenePrefab,pos,Quaternion.identity,this.transform);
         roads[i] = g.transform;
      }
   }

   private void Update()
   {
      var diff = player.transform.position.z - roads[0].transform.position.z;
      if (diff >= roadRange)
      {
         roads[0].transform.position += new Vector3(0,0,roadRange*3);
         var temp = roads[0];
         roads[0] = roads[1];
         roads[1] = roads[2];
         roads[2] = temp;
      }
   }
}
