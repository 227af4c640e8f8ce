/*
 * Homing rocket that steers toward a point just left or right of the object tagged "Player",
 * chosen by touches or arrow keys, and drags a smoke effect and an alert marker along with it. It
 * looks the plane up by tag every frame, speeds up while within 20 units and turns solid once it
 * is less than 5 units below the plane. Bullets take health; drop bombs, other rockets, the
 * shield, the player, lost health and the area explosion each end it. All of these but a hit on
 * the player and the area explosion add to GameManeger.RocketsDestroyed.
 */
using UnityEngine;

public class FollowRocketBehave : MonoBehaviour
{
    private float smoothTime;
    GameObject Plane;
    GameObject Alert;
    Camera cam;
    public GameObject alert;

    int AimSide;

    public float Rotationspeed;
    float InterpolationSpeed;

    public Vector3 CurrentPosition;
    Vector3 NextPosition;
    Vector3 Direction;

    public float Health;

    Animation Anim;

    ParticleSystem RockSmoke;
    public GameObject ExpPs;
    public GameObject RocketExpSound;
    Collider2D RockCol;
    public GameObject RocketSmoke;
    GameObject Rocket_Smoke;

    void Start()
    {
        // AimSide 1 aims left of the plane and 2 aims right; each rocket starts on the left.
        AimSide = 1;

        Alert = Instantiate(alert, gameObject.transform.position, Quaternion.identity);
        // The smoke sits 0.2 below the rocket and 0.2 further along z. Update reapplies this
        // offset every frame so the trail follows the rocket.
        Rocket_Smoke = Instantiate(RocketSmoke, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.2f, gameObject.transform.position.z + 0.2f), Quaternion.identity);
        cam = Camera.main;

        RockCol = GetComponent<Collider2D>();

        RockSmoke = Rocket_Smoke.GetComponent<ParticleSystem>();
        var RocketSmokePS = RockSmoke.emission;
        RocketSmokePS.enabled = true;

        Health = 100;

        InterpolationSpeed = 8;

        Anim = GetComponent<Animation>();

        // Starts as a trigger, so only OnTriggerEnter2D reacts until the rocket nears the plane.
        RockCol.isTrigger = true;
    }

    void Update()
    {
        var RocketSmokePS = RockSmoke.emission;

        Rocket_Smoke.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.2f, gameObject.transform.position.z + 0.2f);

        // The alert keeps the rocket's x but sits 8.5 units below the camera, at z 0.
        Alert.transform.position = new Vector3(gameObject.transform.position.x, cam.transform.position.y - 8.5f, 0);

        Plane = GameObject.FindWithTag("Player");

        // If the rocket is within 10 units of the plane while AreaExpEffect.ExplodeArea is set, it
        // blows up without counting as destroyed.
        if (AreaExpEffect.ExplodeArea && Vector3.Distance(gameObject.transform.position, Plane.transform.position) < 10)
        {
            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity); 
            Instantiate(RocketExpSound, gameObject.transform.position, Quaternion.identity); 
            RocketSmokePS.enabled = false;
            
            Destroy(Alert);
            Destroy(gameObject);
        }

        // Health starts at 100 and each bullet takes 3, so the 34th hit (100 - 34*3 = -2) ends the
        // rocket. This path spawns no explosion.
        if (Health <= 0)
        {
            GameManeger.RocketsDestroyed += 1;
            RocketSmokePS.enabled = false;
            Destroy(Alert);
            Destroy(gameObject);
        }

        if (Plane != null) 
        {
            if (Vector3.Distance(Plane.transform.position, gameObject.transform.position) < 20)
            {
                // The speed grows per frame, not per second: at 60 fps it rises by about 1.2 units
                // per second for each second the rocket stays close.
                InterpolationSpeed += 0.02f;
            }

            // Once the rocket is less than 5 below the plane, or above it, the collider turns
            // solid for good and OnCollisionEnter2D takes over. A gap of exactly 5 matches neither
            // branch.
            if (Plane.transform.position.y - gameObject.transform.position.y < 5)
            {
                RockCol.isTrigger = false;
            }
            else if (Plane.transform.position.y - gameObject.transform.position.y > 5)
            {
                Anim.Play("RocketFade");
            }
        }

        CurrentPosition = transform.position;

        if (AimSide == 1)
        {
            if (Plane != null )
            {
                // The target is 0.5 left of the plane and 0.3 above it, flattened to z 0. The
                // AimSide 2 branch uses 0.5 to the right instead.
                NextPosition = new Vector3(Plane.transform.position.x - 0.5f, Plane.transform.position.y + 0.3f, 0);

                Direction = NextPosition - CurrentPosition;

                Quaternion rot = Quaternion.LookRotation(Direction, Vector3.up);
                // Only the quaternion's z component is kept. Negated and scaled by Rad2Deg it
                // becomes the target z angle, and Slerp turns toward it at a rate of Rotationspeed
                // per second.
                rot.x = 0;
                rot.y = 0;

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, -rot.z * Mathf.Rad2Deg), Time.deltaTime * Rotationspeed);
                transform.Translate(transform.up * Time.deltaTime * InterpolationSpeed);
            }
            else 
            {           
                // With no plane found, the rocket keeps moving without turning.
                transform.Translate(transform.up * Time.deltaTime * InterpolationSpeed);
            }
        }
        else if (AimSide == 2)
        {
            if (Plane != null)
            {
                NextPosition = new Vector3(Plane.transform.position.x + 0.5f, Plane.transform.position.y + 0.3f, 0);

                Direction = NextPosition - CurrentPosition;

                Quaternion rot = Quaternion.LookRotation(Direction, Vector3.up);
                rot.x = 0;
                rot.y = 0;

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, -rot.z * Mathf.Rad2Deg), Time.deltaTime * Rotationspeed);
                transform.Translate(transform.up * Time.deltaTime * InterpolationSpeed);
            }
            else
            {
                transform.Translate(transform.up * Time.deltaTime * InterpolationSpeed);
            }
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            // Screen.width / 2 is integer division. On a 1080x1920 screen the split is at x 540
            // and touches must be above y 274, so taps in the bottom seventh are ignored. A touch
            // exactly on the centre line changes nothing.
            if (touch.position.x < Screen.width / 2)
            {
                if (touch.position.y > Screen.height / 7)
                {
                    AimSide = 1;
                }
            }
            if (touch.position.x > Screen.width / 2)
            {
                if (touch.position.y > Screen.height / 7)
            {
                AimSide = 2;
                }
            }

        }

        // Keys are read after touches, so an arrow key wins in the same frame. Every rocket reads
        // the same input, so all rockets switch sides together.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            AimSide = 1;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            AimSide = 2;
        }
    }

    void OnCollisionEnter2D(Collision2D Col)
    {
        var RocketSmokePS = RockSmoke.emission;

        // Bullet hits only register here once the collider has turned solid.
        if (Col.gameObject.tag == "Bullets")
        {
            Health = Health - 3;
            Anim.Play("RocketHurt");
        }

        if (Col.gameObject.tag == "DropBomb")
        {
            GameManeger.RocketsDestroyed += 1;
            
            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity); 
            Instantiate(RocketExpSound, gameObject.transform.position, Quaternion.identity);

            RocketSmokePS.enabled = false;
            
            Destroy(Alert);
            Destroy(gameObject);
        }

        // Hitting the player blows up the rocket without counting it as destroyed.
        if (Col.gameObject.tag == "Player")
        {
            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity);
            Instantiate(RocketExpSound, gameObject.transform.position, Quaternion.identity);

            RocketSmokePS.enabled = false;
            
            Destroy(Alert);
            Destroy(gameObject);
        }

        if (Col.gameObject.tag == "Rockets")
        {
            GameManeger.RocketsDestroyed += 1;
            
            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity);
            Instantiate(RocketExpSound, gameObject.transform.position, Quaternion.identity);

            RocketSmokePS.enabled = false;

            Destroy(Alert);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        var RocketSmokePS = RockSmoke.emission;

        // A contact with the shield counts as a destroyed rocket.
        if (col.tag == "CircleShield")
        {
            GameManeger.RocketsDestroyed += 1;

            Instantiate(ExpPs, gameObject.transform.position, Quaternion.identity);
            Instantiate(RocketExpSound, gameObject.transform.position, Quaternion.identity);

            RocketSmokePS.enabled = false;

            Destroy(Alert);
            Destroy(gameObject);
        }
    }

}
