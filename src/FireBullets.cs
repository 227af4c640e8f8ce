/*
 * Runs a timed twin-gun burst: Fire_Bullets starts an 8-second burst only when both timers are at
 * or below zero. Update spawns bullets from two offsets, counts both timers down each frame and
 * shows the cooldown on a UI fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireBullets : MonoBehaviour
{
    public bool Fire;
    public GameObject Bullets;
    public float FireDuration;
    public float CoolDown;
    public Light SpotLight1;
    public Light SpotLight2;
    bool InvokeController;
    public Image Fire_Img;

    public AudioSource BulletsSound;

    void Start()
    {
        // Reads the inspector value of CoolDown once, before Start sets both timers to zero.
        Fire_Img.fillAmount = CoolDown / 25;

        SpotLight1.enabled = false;
        SpotLight2.enabled = false;

        FireDuration = 0;
        CoolDown = 0;
    }


    void Update()
    {
        // The bar fills to CoolDown out of 25, so a fresh burst shows 23/25 = 0.92 and the bar
        // empties as the cooldown runs out.
        Fire_Img.fillAmount = CoolDown / 25;

        if (FireDuration <= 0) 
        {
            Fire = false;
            SpotLight1.enabled = false;
            SpotLight2.enabled = false;
            CancelInvoke();
        }

        if (CoolDown >= 0)
        {
            CoolDownTimer();
        }


        if (Fire) 
        {
            if (InvokeController)
            {
                // InvokeController lets these repeats start only once per burst. Each wing spawns
                // every 0.05 s, about 160 bullets per wing over 8 s.
                InvokeRepeating("RightWingFire", 0, 0.05f);
                InvokeRepeating("LeftWingFire", 0, 0.05f);
                InvokeController = false;
            }
            SpotLight1.enabled = true;
            SpotLight2.enabled = true;
            FireDurationTimer();
        }
    }

    public void Fire_Bullets() 
    {
        if (FireDuration <= 0 && CoolDown <= 0)
        {
            BulletsSound.Play();
            // The cooldown starts with the burst, so the next burst is ready about 15 s after this
            // one ends.
            CoolDown = 23;
            FireDuration = 8;
            Fire = true;
            InvokeController = true;
        }
    }

    void FireDurationTimer() 
    {
        FireDuration -= Time.deltaTime;
    }

    void CoolDownTimer() 
    {
        CoolDown -= Time.deltaTime;
    }

    void RightWingFire()
    {
        // Spawns 0.6 units toward -x and 1 unit up; LeftWingFire uses +x.
        Vector3 SpawnPoint = new Vector3(gameObject.transform.position.x - 0.6f, gameObject.transform.position.y + 1f, gameObject.transform.position.z);

        Instantiate(Bullets, SpawnPoint, gameObject.transform.rotation);
    }

    void LeftWingFire()
    {
        Vector3 SpawnPoint = new Vector3(gameObject.transform.position.x + 0.6f, gameObject.transform.position.y + 1f, gameObject.transform.position.z);

        Instantiate(Bullets, SpawnPoint, gameObject.transform.rotation);
    }

}
