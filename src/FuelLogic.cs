/*
 * Fuel pickup: touching the player adds 15 to PlaneFuel.Fuel and removes the pickup.
 */
using UnityEngine;

public class FuelLogic : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
       
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            PlaneFuel.Fuel += 15;
            Destroy(gameObject);
        }
    }
}
