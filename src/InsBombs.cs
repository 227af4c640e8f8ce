/*
 * Drops two bomb types at random x positions between this object and Dis2, each every 0.48 s,
 * starting once the plane first moves and stopping at game over.
 */
using System;
using UnityEngine;

public class InsBombs : MonoBehaviour
{
    public Transform Dis2;
    Vector3 Ins_Locations;

    public GameObject DropBomb1;
    public GameObject DropBomb2;

    bool StartIns;

    void Start()
    {
        StartIns = false;

    }

    void Update()
    {
        if (PlaneMotion.PlaneMoved && !StartIns)
        {
            // The offsets of 0.75 s and 0.5 s interleave the two types. StartIns keeps this from
            // running again, even after GameOver cancels it.
            InvokeRepeating(nameof(Instatiat_Bombs1), 0.75f, 0.48f);
            InvokeRepeating(nameof(Instatiat_Bombs2), 0.50f, 0.48f);
            StartIns = true;
        }
        

        // The position is rerolled every frame at this object's height, so each spawn uses the
        // latest roll.
        Ins_Locations = new Vector3(UnityEngine.Random.Range(gameObject.transform.position.x, Dis2.position.x), gameObject.transform.position.y, 0f);

        if (PlaneMotion.GameOver)
        {
            CancelInvoke();
        }
    }

    void Instatiat_Bombs1()
    {
        Instantiate(DropBomb1, Ins_Locations, Quaternion.identity);
    }

    void Instatiat_Bombs2()
    {
        Instantiate(DropBomb2, Ins_Locations, Quaternion.identity);
    }

}
