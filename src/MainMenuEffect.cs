/*
 * Menu bomb that removes itself after 1.5 s, or bursts at once with an explosion and sound when
 * the game-load delay begins.
 */
using UnityEngine;

public class MainMenuEffect : MonoBehaviour
{
    public GameObject ExpPs;

    public GameObject DropBombExpSound;

    void Start()
    {
        Destroy(gameObject, 1.5f);
    }

    void Update()
    {
        if (MainMenuManeger.IsIns)
        {
            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity); 
            Instantiate(DropBombExpSound, gameObject.transform.position, Quaternion.identity); 
            Destroy(gameObject);
        }
    }

}
