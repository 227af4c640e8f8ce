using UnityEngine;

/// <summary>
/// The plane. Left is a touch in the left half above the bottom seventh of the screen, or the left
/// arrow; right likewise, the same rule FollowRocketBehave reads. The first such input starts the
/// climb. A rocket, a bomb or an empty tank ends the game.
/// </summary>
public class PlaneMotion : MonoBehaviour
{
    public static bool PlaneMoved;
    public static bool GameOver;

    public float ClimbSpeed;
    public float SideSpeed;

    void Awake()
    {
        // Static, so it keeps its value across scene loads unless reset here.
        PlaneMoved = false;
    }

    void Update()
    {
        bool Left = Input.GetKey(KeyCode.LeftArrow);
        bool Right = Input.GetKey(KeyCode.RightArrow);

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.position.y > Screen.height / 7)
            {
                if (touch.position.x < Screen.width / 2)
                {
                    Left = true;
                }
                if (touch.position.x > Screen.width / 2)
                {
                    Right = true;
                }
            }
        }

        if (Left || Right)
        {
            PlaneMoved = true;
        }

        if (PlaneMoved)
        {
            float Side = 0;
            if (Left)
            {
                Side -= SideSpeed;
            }
            if (Right)
            {
                Side += SideSpeed;
            }
            transform.Translate(new Vector3(Side, ClimbSpeed, 0) * Time.deltaTime);
        }

        if (PlaneFuel.Fuel <= 0)
        {
            PlaneDestroyed();
        }
    }

    void OnCollisionEnter2D(Collision2D Col)
    {
        if (Col.gameObject.tag == "Rockets" || Col.gameObject.tag == "DropBomb")
        {
            PlaneDestroyed();
        }
    }

    void PlaneDestroyed()
    {
        GameOver = true;
        Destroy(gameObject);
    }
}
