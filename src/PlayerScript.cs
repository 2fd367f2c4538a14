using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerScript : MonoBehaviour
{
    Rigidbody2D rb2d;                                           // Boat rigidbody

    // Public vairables
    public Animator anim;                                       // Player animator component
    public bool wantToFish;                                     // True when the player has switched from rowing to fishing
    public bool showHook;                                       // Toggling hook and line renderer visibility

    bool lineSet;                                               // Defining if line renderer position has been set in code

    float h;                                                    // Direction of player input

    public float distance;                                      // Distance between the dock and the player, used for controlling the direction of the tutorial fish arrow indicator

    public GameObject hook;                                     // Hook gameobject

    // Static (local)
    public static int currentBoatInt;                           // For saving and loading boat value
    public static int currentRodInt = 0;                        // For saving and loading  
    public static int money = 0;                                // Placeholder

    public static int fishStorage;                              // Keep track of how many fishes are on board in the current boat's storage

    public static GameObject[] caughtFishes = new GameObject[6];// The fish that will be passed to fight scene script

    public static int currentFighterInt = 0;                    // How many attempts the player has at catching fish
    public static GameObject currentFighter = null;             // Currently hooked fish

    public static bool firstScene = true;                       // True if it's the first boat scene after app launch

    // Private
    GameObject worm;                                            // Worm gameobject, used as baiting for the hook
    GameObject dock;                                            // Dock gameobject

    SpriteRenderer hookRenderer;                                // Renderer of the hook
    SpriteRenderer wormRenderer;                                // Renderer of the worm

    Vector3 topPosition;                                        // Top position of the hook line

    LineRenderer lineRenderer;                                  // LIne renderer component

    Hook hookScript;                                            // Hook script component

    UIScript UIS;                                               // UI script comopnent
    
    int debthMultiply = 5;                                      // How many meters between achievements of depths

    int sizeMultiply = 80;                                      // How many kg's between achievements of fish sizes

    TextMesh chillDudeText;                                     // The displayed text from the chill dude

    public string[] debthAchievementsBase =    {   "Going deep", "On deep water", "In deep shit ", "In too deep", "Way too deep", 
                                            "A whole new world", "Not playing around", "Great debths", "Beastmode on", "Man vs Fish", 
                                            "Fish-eat-sleep-repeat", "Jesus is proud", "A real hero", "Just do it", "Impossible is nothing", 
                                            "Decent tackle", "I fish like I farm", "Fishing for love", "Connected by a line", "Life is the bubbles", 
                                            "Under the sea", "Quit your job", "Give up your business"  
                                        };

    public string[] sizeAchievementsBase = {   "Size matters", "Catching the big fish", "Dinner's on me", "A true fisherman", "Aqua male", 
                                        "Feed the kids", "Hallelujah", "What a catch", "Top of the food chain", "Hide your kids, hide your wife", 
                                        "Think big", "Stronger than dirt", "Fish of the year", "Catching monsters", "How much is the fish?", 
                                        "Mercury poisoning", "Fatty acids", "Inbalanced diet", "Time for fish-cakes", "An interesting hobby", 
                                        "Effective bait", "Pull the rascal in!", "A good day of fishing"  
                                    };

    GameObject waterGroups;                                     // Empty gameobject that is a parent to all the water tile groups

    GameObject[] fishes;                                        // Fish gameobjects moved along when the player wraps around

    MainCamera mainCamera;                                      // Main cambea script

    AsianGuy asianGuyScript;                                    // AsianGuy script component
    
    Vector2 initTouch;                                          // Initial touch position fro toggling fishing boolean with swipe controls

    public static Vector3 startingLocation;                     // Starting position of player
    
    public MeshRenderer playerTextMesh;                         // "monster" text above player
        
    public GameObject infoText;                                 // Info text gameobject

    Dude dudeScript;                                            // Dude script component

    float touchTimer;                                           // How long the player touches the screen

    bool touchBegin;                                            // Touch began

    public bool menuPanel;                                      // True if the player has opened the menu

    public static float deepestCatch;                           // Player's deepest catch ever

    public static float biggestCatch;                           // Player's biggest catch ever
    
    public TextMesh playerText;                                 // "monster" text component

    AudioSource audioSource;                                    // Audio source of the reeling sound
    
    AudioSource rowingAudio;                                    // Rowing sound audio source

    public AudioSource popAudio;                                // Pop sound audio source

    void Awake()
    {
        chillDudeText = GameObject.FindGameObjectWithTag("ChillDudeText").GetComponent<TextMesh>();

        popAudio = transform.Find("PopAudio").GetComponent<AudioSource>();

        audioSource = GetComponent<AudioSource>();
        rowingAudio = transform.Find("RowingAudio").GetComponent<AudioSource>();
        
        // The suffix is added in place, so each label gets it once per instance. Index 0 becomes
        // "Going deep (5m)" and index 2 becomes "In deep shit  (15m)".
        for (int i = 0; i < debthAchievementsBase.Length; i++)
        {
            debthAchievementsBase[i] += " (" + (i + 1) * debthMultiply + "m)";
        }

        // Same in-place suffix for sizes. Index 0 becomes "Size matters (80kg)" and index 3
        // becomes "A true fisherman (320kg)".
        for (int i = 0; i < sizeAchievementsBase.Length; i++)
        {
            sizeAchievementsBase[i] += " (" + (i + 1) * sizeMultiply + "kg)";
        }

        waterGroups = GameObject.FindGameObjectWithTag("WaterGroups");

        dudeScript = GameObject.FindGameObjectWithTag("Dude").GetComponent<Dude>();
        
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MainCamera>();

        // firstScene is static, so it survives scene reloads. Only the first boat scene shows the
        // info text; later loads put the boat back at startingLocation.
        if(firstScene)
        {
            firstScene = false;

            StartCoroutine(DisplayInfoText());
        }
        else if(!firstScene)
        {
            transform.position = startingLocation;
            
            // The camera sits one unit left of the boat, matching its offset on return from
            // another scene.
            mainCamera.transform.position = new Vector3(transform.position.x - 1, mainCamera.transform.position.y, mainCamera.transform.position.z);
        }

        asianGuyScript = GameObject.FindGameObjectWithTag("AsianGuy").GetComponent<AsianGuy>();

        playerTextMesh = transform.Find("PlayerText").GetComponent<MeshRenderer>();
        playerText = playerTextMesh.GetComponent<TextMesh>();

        dock = GameObject.FindGameObjectWithTag("Dock");

        hookScript = GetComponentInChildren<Hook>();

        UIS = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<UIScript>();

        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    
        hook = GameObject.FindGameObjectWithTag("Hook");
        worm = GameObject.FindGameObjectWithTag("Worm");

        hookRenderer = hook.GetComponent<SpriteRenderer>();
        wormRenderer = worm.GetComponent<SpriteRenderer>();

        lineRenderer = GetComponentInChildren<LineRenderer>();
    
        // The line's top stays at y .81 whatever the hook's starting height. Reeling and the
        // leave-fishing check both compare against it.
        topPosition = new Vector3(hook.transform.position.x, .81f, hook.transform.position.z);

        lineRenderer.enabled = false;
        
        hookRenderer.enabled = false;
        wormRenderer.enabled = false;

        transform.Find("FrontBoat").GetComponent<SpriteRenderer>().sprite = asianGuyScript.boatSprites[currentBoatInt];
        transform.Find("Rod").GetComponent<SpriteRenderer>().sprite = dudeScript.rodSprites[currentRodInt];       
    }
    
    // Timer for displaying info text
    IEnumerator DisplayInfoText()
    {
        infoText.SetActive(true);

        yield return new WaitForSeconds(10f);

        infoText.SetActive(false);
    }

    void Start()
    {
        transform.position = new Vector3(transform.position.x, .36f, transform.position.z);
    }

    public void CheckFishDex(GameObject hookedFish)
    {
        // Maps mass to a dex slot: mass 1.3 gives (0.3 * 10) + 0.001 = 3.001, so slot 3. The 0.001
        // keeps a float such as 2.9999 from truncating to the slot below. Mass must be at least 1
        // and inside the dex length.
        float number = ((hookedFish.GetComponent<Rigidbody2D>().mass - 1f) * 10f) + 0.001f;

        if(FishParent.instance.fishDex[(int)number] == string.Empty)
        {
            FishParent.instance.fishDex[(int)number] = FishParent.instance.spriteNames[(int)number];
        }
    }

    /// <summary>
    /// Each slot unlocks at most once, because a filled slot is never empty again. One catch can
    /// unlock several slots, and each starts its own display coroutine.
    /// </summary>
    public void CheckForAchievements(float fishDebth, float fishSize)
    {
        for (int i = 0; i < debthAchievementsBase.Length; i++)
        {
            
            // The comparison is strict, so a catch at exactly 5m does not unlock slot 0; 5.1m
            // does.
            if(fishDebth > ((i + 1) * debthMultiply) && FishParent.instance.currentDebthAchievements[i] == string.Empty)
            {
                FishParent.instance.currentDebthAchievements[i] = debthAchievementsBase[i];
                
                StartCoroutine(UIS.DisplayAchivement(FishParent.instance.currentDebthAchievements[i]));
            }
        }

        for (int i = 0; i < sizeAchievementsBase.Length; i++)
        {
            // A 160kg fish unlocks slot 0 only; slot 1 needs more than 160.
            if(fishSize > ((i + 1) * sizeMultiply) && FishParent.instance.currentSizeAchievements[i] == string.Empty)
            {
                FishParent.instance.currentSizeAchievements[i] = sizeAchievementsBase[i];
                
                StartCoroutine(UIS.DisplayAchivement(FishParent.instance.currentSizeAchievements[i]));
            }
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.U))
        {
            for (int i = 0; i < caughtFishes.Length; i++)
            {
                if(caughtFishes[i] != null)
                {
                    print("Not null");
                }
                else
                {
                    print("Null");
                }
            }
        }

        // Replace player and check if water, clouds and fish groups are in right position when colliding with borders

        if(transform.position.x < -30f)
        {
            // Fish are looked up at the moment of wrapping, so fish spawned since the last wrap
            // move too.
            fishes = GameObject.FindGameObjectsWithTag("Fish");

            transform.position = new Vector3(45f, transform.position.y, transform.position.z);

            mainCamera.transform.position +=  new Vector3(75, 0, 0);

            waterGroups.transform.position +=  new Vector3(75, 0, 0);

            foreach (GameObject fish in fishes)
            {
                fish.transform.position +=  new Vector3(75, 0, 0);
            }               
        }
        else if(transform.position.x > 45f)
        {
            fishes = GameObject.FindGameObjectsWithTag("Fish");

            transform.position = new Vector3(-30, transform.position.y, transform.position.z);

            mainCamera.transform.position +=  new Vector3(-75, 0, 0);

            waterGroups.transform.position +=  new Vector3(-75, 0, 0);

            foreach (GameObject fish in fishes)
            {
                fish.transform.position +=  new Vector3(-75, 0, 0);
            }            
        }

        // Handle input

        if (Input.touchCount == 1 && !UIS.freezePlayer)
        {
            touchTimer += Time.deltaTime;

            Touch touch = Input.GetTouch(0);
            
            if(touch.phase == TouchPhase.Began)
            {
                initTouch = touch.position;
                
                touchBegin = true;
            }

            // Calculate h with forumla for mapping a number from one range to another

            float hh = -7.5f + 15f * ((touch.position.x) / Screen.width); 

            if(hh >= 0) h = 1f;

            else if(hh < 0) h = -1f;

            // Releasing the finger sends this frame to the stop branch, which clears rowing
            // animations and sounds.
            if (touch.phase == TouchPhase.Ended) 
            {
                h = 0;
            }

            // Differentiate actions depending on if it's touch right or left

            if(h > 0)
            {
                if(showHook)
                {
                    hookScript.CheckHook();

                    if(hook.transform.position.y < topPosition.y)
                    {
                        if(hookScript.fishOnHook)
                        {
                            // When a fish is nearly at the surface and the boat has room, the rest
                            // of Update is skipped for this frame. That includes swipe handling
                            // and the line refresh.
                            if(hookScript.transform.position.y > .8f && fishStorage < currentBoatInt + 1) 
                            {
                                return;
                            }
                        }
                        
                        hook.transform.Translate(Vector2.up * Time.deltaTime);

                        lineRenderer.SetPosition (1, hook.transform.position);

                        if(!audioSource.isPlaying) audioSource.Play();
                    }

                    // A rod reaches (currentRodInt + 1) * 5 meters, so rod 0 reaches 5m and rod 2
                    // reaches 15m.
                    if((currentRodInt + 1) * 5 > hookScript.debth)
                    {
                        if(fishStorage < currentBoatInt + 1)
                        {
                            UIS.warningText.text = string.Empty;
                        }
                        else
                        {
                            UIS.warningText.text = "You can't store more fish in your current boat.";
                        }                        
                    }
                }
                else if(!wantToFish)
                {
                    anim.SetBool("RowingRight", true);

                    rb2d.AddForce(new Vector2(5 * h, 0));

                    if(!rowingAudio.isPlaying) rowingAudio.Play();
                }
            }

            else if(h < 0)
            {
                if(showHook) 
                {
                    hookScript.CheckHook();

                    if(hookScript.fishOnHook)
                    {
                        if(hookScript.transform.position.y > .8f && fishStorage < currentBoatInt + 1) 
                        {
                            return;
                        }
                    }

                    // The last rod in the list has no depth limit.
                    if((currentRodInt + 1) * 5 > hookScript.debth || currentRodInt == dudeScript.rods.Length - 1)
                    {
                        hook.transform.Translate(-Vector2.up * Time.deltaTime);

                        lineRenderer.SetPosition (1, hook.transform.position);

                        if(!audioSource.isPlaying) audioSource.Play();
                    }
                    else
                    {
                        UIS.warningText.text = "Your current rod doesn't reach further.";
                    }
                }
                else if(!wantToFish)
                {
                    anim.SetBool("RowingLeft", true);

                    rb2d.AddForce(new Vector2(5 * h, 0));

                    if(!rowingAudio.isPlaying) rowingAudio.Play();
                }
            }

            else
            {
                anim.SetBool("RowingRight", false);
                anim.SetBool("RowingLeft", false);

                audioSource.Stop();
                rowingAudio.Stop();
            }
            
            // Toggle fishing bool when swiped

            if(touch.phase == TouchPhase.Ended && touchBegin)
            {
                // A swipe must travel more than 50 pixels downward and finish within half a second
                // of held touch. touchTimer counts only while exactly one finger is down.
                if (initTouch.y - touch.position.y > 50 && !hookScript.keepFishing && !menuPanel && touchTimer < 0.5f)         // Handle swiping
                {
                    wantToFish = !wantToFish;

                    if(wantToFish)
                    {
                        anim.SetBool("Fishing", true);

                        chillDudeText.text = "Wanna enter a fish fight?\n(Swipe up to reply)"; 

                        popAudio.Play();         

                        // Fishing is still entered when storage is full; only the warning is
                        // shown.
                        if(fishStorage >= asianGuyScript.boatStorage[currentBoatInt])
                        {   
                            UIS.warningText.text = "You can't store more fish in your current boat.";
                        }
                    }
                    else if(!wantToFish)
                    {
                        // Fishing can only be left with the hook within .8 of the line top.
                        // Otherwise the swipe is undone and fishing goes on.
                        if(hook.transform.position.y > topPosition.y - .8f)
                        {
                            anim.SetBool("Fishing", false);

                            popAudio.Play();

                            lineRenderer.enabled = false;

                            UIS.warningText.text = string.Empty;
                        }
                        else wantToFish = true;
                    }

                    touchBegin = false;
                }

                // The timer resets on every release, swipe or not, so the next swipe is timed from
                // zero.
                touchTimer = 0f;
            }
        }

        // Keep the line renderer attached to the hook while it is shown

        if(showHook)
        {
            // The line's top follows the hook's x and sits 2 units nearer on z, keeping the line
            // vertical above the hook.
            lineRenderer.SetPosition (0, new Vector3(hook.transform.position.x, topPosition.y, hook.transform.position.z - 2));
            lineRenderer.SetPosition (1, hook.transform.position);

            // lineSet makes the line get enabled once per showing; HideHook clears it so the next
            // showing enables it again.
            if(!lineSet)
            {
                lineRenderer.enabled = true;
                lineSet = true;
            }
        }

        // The 5.8 offset is subtracted so distance is measured from a point 5.8 units short of the
        // dock.
        distance = dock.transform.position.x - transform.position.x - 5.8f;

        // This is an exact equality test, so only a y of precisely 0 reloads the scene.
        if(transform.position.y == 0) 
        {
            UIS.warningText.text = "Quick sand.";

            // The reload creates a fresh scene, so the warning text set just above is replaced
            // along with it.
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    // Show the text displaying which fish kg the player has caught

    public IEnumerator PlayerText()
    {
        playerTextMesh.enabled = true;

        yield return new WaitForSeconds(2);

        playerTextMesh.enabled = false;        
    }

    /// <summary>
    /// Also enables the depth text so depth shows only while the hook is out.
    /// </summary>
    void ShowHook()
    {
        hookRenderer.enabled = true;
        wormRenderer.enabled = true;

        showHook = true;

        UIS.debthText.enabled = true;
    }

    void HideHook()
    {
        hookRenderer.enabled = false;
        wormRenderer.enabled = false;

        showHook = false;
        UIS.debthText.enabled = false;
        lineSet = false;
    }
}
