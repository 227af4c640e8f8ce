/*
 * Rains decorative bombs on the main menu every 0.3 s at random x positions between X1 and X2.
 * Spawning pauses while the statistics panel is open and stops for good during the game-load
 * delay.
 */
using System;
using UnityEngine;

public class MainMenuDisgn : MonoBehaviour
{
    public GameObject DropBomb;
    public Transform X1;
    public Transform X2;
    Vector3 Ins_Locations;

    /// <summary>
    /// MainMenuManeger.OpenStatisticsPanel sets this to false, so closing the panel restarts
    /// spawning exactly once.
    /// </summary>
    public static bool RepeatInvokeOnce;

    void Start()
    {
        Ins_Locations = new Vector3(UnityEngine.Random.Range(X1.position.x, X2.position.x), X1.position.y, 0);
        InvokeRepeating(nameof(Instatiat_Bombs), 0f, 0.3f);
        RepeatInvokeOnce = true;
    }

    void Update()
    {
        Ins_Locations = new Vector3(UnityEngine.Random.Range(X1.position.x, X2.position.x), X1.position.y, 0);

        if (MainMenuManeger.StatisticsPanelOpened)
        {
            CancelInvoke();
            // FindWithTag returns a single object, so one bomb is removed per frame while the
            // panel stays open.
            Destroy(GameObject.FindWithTag("DropBomb"));
        }
        else if(!MainMenuManeger.StatisticsPanelOpened && RepeatInvokeOnce == false)
        {
            InvokeRepeating(nameof(Instatiat_Bombs), 0f, 0.3f);
            RepeatInvokeOnce = true;
        }
        
        if(MainMenuManeger.IsIns)
        {
            CancelInvoke();
        }
    }

    void Instatiat_Bombs()
    {
        Instantiate(DropBomb, Ins_Locations, Quaternion.identity);
    }
}
