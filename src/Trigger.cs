/*
 * Runs one fish's side of a fight: this object sits under a fighting fish, sizes itself to that
 * parent after a short delay, and drains health while it overlaps a collider tagged "Current...".
 * Each frame it clamps the parent inside the camera view and copies health into FightScene2 as
 * player or opponent health. When health reaches zero against a fish whose gravity scale is under
 * 0.5, the parent drops, the colliders switch off, the camera and winner text show the winner, and
 * three seconds later MainScene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Trigger : MonoBehaviour
{
    GameObject theParent;
    
    BoxCollider2D col;
    
    /// <summary>
    /// 1 for an object named "Trigger", -1 for "OpponentTrigger", and 0 for any other name; the
    /// sign mirrors the collider offset and picks which FightScene2 health field Update writes.
    /// </summary>
    float playerOrOpponent;
    public float health;

    FightScene2 fightScene2Script;

    float randomFloat;

    float randomHealthLoss;

    float xBorder;

    float otherFishKg;

    float thisFishKg;
    
    bool dead;

    FightCamera fightCam;

    Vector3 winPos;                         // Winning fish position

    GameObject winnerFish;

    // Timer for playing win diplay animations
    float timer;

    // UI elements
    Text winnerText;
    Animator winnerTextAnim;

    /// <summary>
    /// Stays 0 until a fight ends, then becomes 2 when the parent tagged CurrentFighter lost and 1
    /// otherwise; being static, it outlives this object.
    /// </summary>
    public static int normalWinLose = 0;

    AudioSource slapSource;

    AudioSource jingleSource;

    bool winSoundPlayed;

    bool sceneLoadStarted;

    void Awake()
    {
        // UI elements
        jingleSource = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<AudioSource>();
        slapSource = GameObject.FindGameObjectWithTag("SlapAudio").GetComponent<AudioSource>();
        winnerText = GameObject.FindGameObjectWithTag("WinnerText").GetComponent<Text>();
        winnerTextAnim = winnerText.GetComponent<Animator>();

        fightCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FightCamera>();

        fightScene2Script = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<FightScene2>();

        // Half the visible width in world units, for example aspect 1.5 and orthographic size 5
        // give 7.5.
        xBorder = Camera.main.aspect * Camera.main.orthographicSize;

        // theParent, col and both kg values stay unset until SetParent runs 0.2 seconds later.
        Invoke("SetParent", 0.2F);
        
        if(gameObject.name == "Trigger")
        {
            playerOrOpponent = 1;
        }
        else if(gameObject.name == "OpponentTrigger")
        {
            playerOrOpponent = -1;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        randomFloat = Random.Range(-0.3F, 0.3F);

        randomHealthLoss = Random.Range(0f, 1f);

        if(other.tag.StartsWith("Current") && !dead)
        {
            theParent.transform.Rotate(Vector3.forward * (400 * randomFloat));

            if(!slapSource.isPlaying)
            {
                slapSource.Play();
            }

            // Loss per physics step of overlap is random times the other body's mass times
            // otherFishKg/500, e.g. 0.5 * 2 * (250/500) = 0.5.
            health -= randomHealthLoss * other.GetComponent<Rigidbody2D>().mass * (otherFishKg / 500);

            if(health <= 0)
            {
                health = 0;

                // Only an opponent with low gravity scale ends the fight; otherwise health stays
                // clamped at 0 and this check repeats on the next stay call.
                if(other.GetComponent<Rigidbody2D>().gravityScale < 0.5)
                {
                    theParent.GetComponent<Rigidbody2D>().gravityScale = 1;

                    theParent.GetComponent<BoxCollider2D>().enabled = false;
                    col.enabled = false;
                    other.GetComponentInChildren<BoxCollider2D>().enabled = false;

                    fightScene2Script.moveTowards = false;

                    winnerFish = other.gameObject;

                    // Places the winner focus 1.7 x-scales beyond the other fish, the same factor
                    // the collider offset uses.
                    winPos = new Vector3(other.transform.position.x + other.transform.localScale.x * 1.7f, other.transform.position.y, other.transform.position.z);
                    
                    dead = true;
                }
            }
        }
    }

    void SetParent()
    {
        theParent = transform.parent.gameObject;

        col = GetComponent<BoxCollider2D>();
        // The box is 5 times the parent's x scale wide and 2.5 times its y scale tall, and it sits
        // 1.7 x-scales toward the facing side; a scale of 2 gives size (10, 5) and offset 3.4 or
        // -3.4.
        col.size = new Vector2(theParent.transform.localScale.x * 5f, theParent.transform.localScale.y * 2.5f);

        col.offset = new Vector2((playerOrOpponent * (theParent.transform.localScale.x) * 1.7f), 0f);

        // The kg values cross over: a fish's own kg sets its health, while the other fish's kg
        // scales the damage it takes.
        if(theParent.tag == "CurrentOpponent")
        {
            otherFishKg = fightScene2Script.currentFighterKg;
            thisFishKg = ChillDude.opponentKg;
        }
        else if(theParent.tag == "CurrentFighter")
        {
            otherFishKg = ChillDude.opponentKg;
            thisFishKg = fightScene2Script.currentFighterKg;
        }

        // Starting health is own kg times parent mass, e.g. 100 kg and mass 3 give 300.
        health = (thisFishKg) * theParent.GetComponent<Rigidbody2D>().mass;    // This was originally a calulation in OnTriggerStay2D, but works better here
    }

    void Update()
    {
        // If changing scenes, remove only empty triggers

        if(Application.loadedLevel != 1)
        {
            // Outside scene index 1, the parent keeps existing with its collider enabled, and only
            // this trigger is removed.
            theParent.GetComponent<BoxCollider2D>().enabled = true;

            Destroy(gameObject);
        }

        if(theParent != null && !dead)
        {
            // Vertical barriers

            if(theParent.transform.position.y > Camera.main.orthographicSize)
            {
                theParent.transform.position = new Vector3(theParent.transform.position.x, Camera.main.orthographicSize, theParent.transform.position.z);
            }

            else if(theParent.transform.position.y < -Camera.main.orthographicSize)
            {
                theParent.transform.position = new Vector3(theParent.transform.position.x, -Camera.main.orthographicSize, theParent.transform.position.z);
            }

            // Horizontal barriers

            if(theParent.transform.position.x > xBorder)
            {
                theParent.transform.position = new Vector3(xBorder, theParent.transform.position.y, theParent.transform.position.z);
            }

            else if(theParent.transform.position.x < -xBorder)
            {
                theParent.transform.position = new Vector3(-xBorder, theParent.transform.position.y, theParent.transform.position.z);
            }
        }

        // Check ammount of health for each fish

        if(playerOrOpponent == 1)
        {
            // Written every frame, so FightScene2 always reads the latest value.
            fightScene2Script.playerHealth = health;
        }
        else if(playerOrOpponent == -1)
        {
            fightScene2Script.opponentHealth = health;
        }

        // Handle fight result display

        if(dead)
        {
            timer += Time.deltaTime;

            if(fightCam.gameObject != null)
            {
                fightCam.MoveToWinner(winPos);
            }

            // The lerp factor grows with timer and reaches 1 after one second, so the winner is
            // upright by then.
            winnerFish.transform.rotation = Quaternion.Lerp(winnerFish.transform.rotation, Quaternion.Euler(0, 0, 0), timer * 1);      // Straighten the winner fish
            
            winnerText.text = "\n" + winnerFish.name;         // Show fish name in middle of screen

            if(theParent.tag == "CurrentFighter")
            {
                winnerText.color = Color.red;

                normalWinLose = 2;
            }
            else
            {
                winnerText.color = Color.green;

                normalWinLose = 1;

                if(!winSoundPlayed)
                {
                    jingleSource.Play();

                    winSoundPlayed = true;
                }
            }

            winnerTextAnim.SetTrigger("FishWon");

            // dead stays true every frame, so this flag starts the loading coroutine only once.
            if(!sceneLoadStarted)
            {
                sceneLoadStarted = true;

                StartCoroutine(LoadMainScene(normalWinLose));           // Load Scene from result
            }
        }
    }

    IEnumerator LoadMainScene(int result)
    {
        yield return new WaitForSeconds(3);

        Application.LoadLevel("MainScene");

        // These branches run after the load is requested; result 2 destroys the losing fighter's
        // parent and lowers the shared fish count, floored at zero.
        if(result == 0)
        {
            print("fejwio");
        }
        else if(result == 2)
        {
            Destroy(theParent.gameObject);

            PlayerScript.fishStorage -= 1;

            if(PlayerScript.fishStorage < 0) PlayerScript.fishStorage = 0;
        }
    }
}
