/*
 * Keeps the plane's fuel in the static Fuel and drains it at 2 units per second from 100, so a
 * full tank empties in 50 s. It shows the level on a fill bar, warns below 20 and spawns fuel
 * tanks every 5 s once the plane first moves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlaneFuel : MonoBehaviour
{
    public static float Fuel;

    public GameObject FuelTank;

    public Transform Dis2;
    public Transform Dis1;
    Vector3 Ins_Locations;
    
    public Animation FeulAlertAnim;

    public Image FuelBar;

    public AudioSource FeulAlertSound;
    bool PlayFeulAlertSound;

    bool StartInvoking;

    void Start()
    {
        Fuel = 100f;

        PlayFeulAlertSound = false;
        StartInvoking = true;

    }
    void Update()
    {
        Fuel = Fuel - (Time.deltaTime * 2);

        FuelBar.fillAmount = Fuel / 100;

        if (Fuel < 20)
        {
            // The alert sound plays once each time fuel drops below 20 and rearms when fuel climbs
            // back. The animation is played on every frame while fuel is low.
            if (PlayFeulAlertSound == false)
            {
                FeulAlertSound.Play();
                PlayFeulAlertSound = true;
            }
            FeulAlertAnim.Play();

        }
        else if (Fuel >= 20)
        {
            PlayFeulAlertSound = false;
        }


        if (Fuel >= 100)
        {
            // Caps pickups: FuelLogic adds 15, so 95 becomes 100, not 110.
            Fuel = 100;
        }


        if (PlaneMotion.PlaneMoved && StartInvoking == true)
        {
            InvokeRepeating("Inst_Fuel", 5f, 5f);
            StartInvoking = false;
        }

        // The position is rerolled each frame between Dis1 and Dis2 at Dis1's height, and
        // Inst_Fuel uses the latest roll.
        Ins_Locations = new Vector3(UnityEngine.Random.Range(Dis1.position.x, Dis2.position.x), Dis1.transform.position.y, 0f);

    }
    void Inst_Fuel()
    {
        Instantiate(FuelTank, Ins_Locations, Quaternion.identity);
    }


}
