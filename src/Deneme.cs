using UnityEngine;

public class Deneme : MonoBehaviour
{
    public Transform fireP;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each click turns fireP 10 degrees around this object's vertical axis.
        if (Input.GetMouseButtonDown(0))
        {
            fireP.RotateAround(transform.position,Vector3.up,10f);
        }
    }
}
