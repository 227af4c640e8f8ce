using System.Collections;
using UnityEngine;

/// <summary>
/// The area explosion button. For 1 s, ExplodeArea makes every rocket within 10 units of the plane
/// explode (FollowRocketBehave does the exploding).
/// </summary>
public class AreaExpEffect : MonoBehaviour
{
    public static bool ExplodeArea;

    void Awake()
    {
        ExplodeArea = false;
    }

    public void ExplodeRocketsArea()
    {
        StartCoroutine("Explode_Delay");
    }

    IEnumerator Explode_Delay()
    {
        ExplodeArea = true;
        yield return new WaitForSeconds(1f);
        ExplodeArea = false;
    }
}
