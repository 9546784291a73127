/*
 * Runs one play session: a tap starts a short rightward dash, ground contact bounces the body
 * upward, pickups enable weapon buttons and store the chosen weapon in PlayerPrefs, and an enemy,
 * a windmill or a long stay low on screen ends the run. Update is the hub: it handles game over
 * (sound, menu, ads, revive offer, coin and high-score saving), time-scale recovery, input,
 * scoring, and turning the stored lastCheck string into one static weapon flag that the holder
 * scripts read. Revive state passes between scene loads through the revived, gameCoins, curscore,
 * isadshown and adsavail PlayerPrefs keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class player_controller : MonoBehaviour
{
    public float force;
    public float speed;
    GameObject btn;
    public Rigidbody2D rb;
    /// <summary>
    /// Static so Spear, Sword and rocket_cont can set it without a reference; Start clears it on
    /// each load.
    /// </summary>
    public static bool collided = false;
    /// <summary>
    /// One flag per weapon; the lastCheck switch in Update leaves at most one true, and holders
    /// fire only when their flag and their button's interactable are both set.
    /// </summary>
    public static bool axeb = false;
    public static bool shurikensb = false;
    public static bool swordb = false;
    public static bool hammerb = false;
    public static bool rocketb = false;
    public static bool knifeb = false;
    public static bool spearb = false;
    
    public static bool arrowb = false;
    /// <summary>
    /// Seconds spent at or below y -2.4; static, and reset only in OnCollisionExit2D.
    /// </summary>
    private static float counter = 0;
    public float minDelta;
    public AdsManager ads;
    public unityads uni;
    /// <summary>
    /// Coins collected this run; after a revive it starts from the saved gameCoins value.
    /// </summary>
    private int coins = 0;
    private int score = 0;

    public Text coinsText;
    public Text scoreText;
    public GameObject[] gameOverMenu;
    public AudioClip jump;
    public AudioClip tap;
    public AudioClip death;
    bool audioplayed;
    public AudioSource audio;
    Vector2 last_pos;
    Vector2 new_pos;
    public GameObject revive;
    private int totalCoins;
    /// <summary>
    /// Coins carried in by a revive, subtracted when adding to totalCoins so they are not counted
    /// twice.
    /// </summary>
    private int restoredCoins = 0;
    int isAdshown;
    public bool gameOver = false;
    public bool adsinsertitial = false;
    /// <summary>
    /// True only in the 0.25 s dash window opened by a tap and closed by wait.
    /// </summary>
    public bool move = false;
    public bool isCoinSaved = false;
    public Button axe;
    public Button shurikens;
    public Button sword;
    public Button hammer; 
    public Button rocket;
    public Button knife;
    public Button spear;
    public Button arrow;
    private static Dictionary<string, int> pg;
    

    // Start is called before the first frame update
    void Start()
    {
        adsinsertitial = false;
        audioplayed = false;
        isCoinSaved = false;
        btn = GameObject.Find("noThanx");
        // A fresh run marks an ad as available and, through isAdshown (still 0 here), as not yet
        // shown; the revived branch below overrides both.
        PlayerPrefs.SetInt("adsavail", 1);
        gameOverMenu[0].SetActive(false);
        PlayerPrefs.SetInt("isadshown", isAdshown);
        // Returning from a rewarded revive: resume the saved coins and score, and mark the ad as
        // used so the revive offer is not shown again.
        if (PlayerPrefs.GetInt("revived") == 1) {
            this.coins = PlayerPrefs.GetInt("gameCoins");
            restoredCoins = coins;
            score = PlayerPrefs.GetInt("curscore");
            PlayerPrefs.SetInt("revived", 0);
            PlayerPrefs.SetInt("isadshown", 1);
            PlayerPrefs.SetInt("adsavail", 0);
        }
         isAdshown = 0;
        
        revive.SetActive(false);
        ads.HideBanner();
        
        collided = false;
        last_pos = transform.position;
        new_pos = last_pos;
        gameOver = false;
        foreach (GameObject g in gameOverMenu)
        {
            g.SetActive(false);
        }
        rb = GetComponent<Rigidbody2D>();
        // Weapon buttons start disabled and the flags cleared; pickups enable buttons and the
        // lastCheck switch raises one flag again.
        axe.interactable = false;
        shurikens.interactable = false;
        sword.interactable = false;
        hammer.interactable = false;
        rocket.interactable = false;
        knife.interactable = false;
        spear.interactable = false;
        arrow.interactable = false;
        arrowb = false;
        spearb = false;
        knifeb = false;
        rocketb = false;
        hammerb = false;
        swordb = false;
        shurikensb = false;
        axeb = false;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        audio = gameObject.GetComponent<AudioSource>();
     }
        
    // Update is called once per frame
    void Update()
    {
        // Runs on every frame after the run ends, not once; audioplayed, adsinsertitial and
        // isCoinSaved keep the one-off steps from repeating.
        if (gameOver)
        {
            audio.clip = death;
            if (!audioplayed)
            {
                audio.PlayOneShot(death, 0.7f);
                audioplayed = true;
                
            }
            foreach (GameObject g in gameOverMenu)
            {
                gameOverMenu[0].SetActive(true);
                
                // Revive is offered only above 50 points while no ad has been used this run; at 50
                // or below an interstitial is shown once instead.
                if ((revive) && PlayerPrefs.GetInt("isadshown") == 0 && score > 50 )
                {
                    revive.SetActive(true);
                }
                if (score <= 50 && !adsinsertitial) {
                    Debug.Log("adis");
                    ads.ShowInterstitial();
                    adsinsertitial = true;
                }
                // After a revive (isadshown 1, adsavail 0) the no-thanks button and revive offer
                // are hidden and menu entries 1 and 2 shown, so the run ends without another
                // offer.
                if (PlayerPrefs.GetInt("isadshown") == 1 && PlayerPrefs.GetInt("adsavail") == 0)
                {
                    btn.SetActive(false);
                    revive.SetActive(false);
                    gameOverMenu[1].SetActive(true);
                    gameOverMenu[2].SetActive(true);
                }
            }
            rb.Sleep();
            if (!isCoinSaved)
            {
                PlayerPrefs.SetInt("gameCoins", coins);
                // Adds only this run's new coins to the saved total: restored 12 and ended with 20
                // adds 8.
                totalCoins = coins - restoredCoins + PlayerPrefs.GetInt("totalCoins");
                PlayerPrefs.SetInt("totalCoins", totalCoins);
                isCoinSaved = true;
            }
            
            PlayerPrefs.SetInt("curscore", score);
            // Reported only on the frame the score first beats hiscore, since hiscore then equals
            // it.
            if (PlayerPrefs.GetInt("curscore") > PlayerPrefs.GetInt("hiscore"))
            {
                PlayerPrefs.SetInt("hiscore", score);
                AppAdvisory.social.LeaderboardManager.ReportScore(PlayerPrefs.GetInt("hiscore"));
            }
            // The rewarded-ad callback in unityads sets revived while build scene 2 is active;
            // this loads scene 2 so a Start there can restore the run.
            if (gameOver && PlayerPrefs.GetInt("revived") == 1)
            {
                SceneManager.LoadScene(2);
            }
        }
        // Staying at or below y -2.4 for more than 1.5 s ends the run; the end of any collision
        // resets the timer.
        if(transform.position.y <= -2.4f) {
            counter += Time.deltaTime;
            if(counter > 1.5f){
                gameOver = true;
            }
        }


        
        transform.rotation = Quaternion.identity;
        // Outside a dash, X is frozen every frame, so horizontal progress happens only in the 0.25
        // s after a tap.
        if (!move)
        {
            rb.constraints = RigidbodyConstraints2D.FreezePositionX;
        }
        coinsText.text = " " + coins.ToString();
        scoreText.text = "score: " + score.ToString();

        // Brings timeScale back up after slow motion. With slowdownLength 2 it rises 0.5 per real
        // second, so 0.05 reaches 1 in about 1.9 s. The physics step follows it back to 0.02 s.
        Time.timeScale += (1f / slowdownLength) * Time.unscaledDeltaTime;
        Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);
        Time.fixedDeltaTime = Time.timeScale * .02f;
        
        if (!gameOver)

        {
            
            if (Input.GetMouseButtonDown(0))
            {
                
                // Taps in the lowest 112 pixels are ignored, and no new dash starts until wait
                // clears move.
                if (Input.mousePosition.y > 112 && !move)
                {
                    rb.constraints = RigidbodyConstraints2D.None;
                    rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                    rb.constraints = RigidbodyConstraints2D.FreezePositionY;
                    rb.velocity = Vector2.right * speed;
                    move = true;
                    // last_pos holds the start or the last scored tap, so the first tap scores
                    // nothing and each later tap that finds the body further right scores one
                    // point.
                    new_pos = transform.position;
                    StartCoroutine("wait");

                }
            }
            
            if (new_pos.x > last_pos.x && !gameOver)
            {
                score += 1;
                audio.clip = tap;
                audio.Play();
                last_pos = new_pos;
            }
        }
        // Turns the stored weapon choice into one raised flag each frame; an empty or unknown
        // string matches no case and leaves the flags as they are.
        switch (PlayerPrefs.GetString("lastCheck"))
        {
            case "arrow":
                arrowb = true;
                spearb = false;
                knifeb = false;
                rocketb = false;
                hammerb = false;
                swordb = false;
                shurikensb = false;
                axeb = false;
                break;
            case "axe":
                arrowb = false;
                spearb = false;
                knifeb = false;
                rocketb = false;
                hammerb = false;
                swordb = false;
                shurikensb = false;
                axeb = true;
                break;
            case "shurikens":
                arrowb = false;
                spearb = false;
                knifeb = false;
                rocketb = false;
                hammerb = false;
                swordb = false;
                axeb = false;
                shurikensb = true;
                break;
            case "hammer":
                rocketb = false;
                shurikensb = false;
                spearb = false;
                knifeb = false;
                arrowb = false;
                swordb = false;
                axeb = false;
                hammerb = true;
                break;
            case "sword":
                swordb = true;
                arrowb = false;
                spearb = false;
                knifeb = false;
                rocketb = false;
                hammerb = false;
                shurikensb = false;
                axeb = false;
                break;
            case "rocket":
                arrowb = false;
                spearb = false;
                knifeb = false;
                axeb = false;
                hammerb = false;
                swordb = false;
                shurikensb = false;
                rocketb = true;
                break;
            case "spear":
                arrowb = false;
                shurikensb = false;
                knifeb = false;
                rocketb = false;
                hammerb = false;
                swordb = false;
                axeb = false;
                spearb = true;
                break;
            case "knife":
                arrowb = false;
                hammerb = false;
                spearb = false;
                shurikensb = false;
                rocketb = false;
                swordb = false;
                axeb = false;
                knifeb = true;
                break;
        }

        

    }

    /// <summary>
    /// Keeps resetting the upward bounce while touching the ground, so the body cannot rest on it.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "ground")
        {
            rb.velocity = Vector2.up * force;
        }
        
    }

    /// <summary>
    /// Every bounce off the ground also ends a collision, so the low-position timer resets often.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        
        counter = 0;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        
        if(collision.gameObject.tag == "ground")
        {
            audio.clip = jump;
            audio.Play();
            rb.velocity = Vector2.up * force;
        }

        // An enemy ends the run and is removed on contact.
        if(collision.gameObject.tag == "enemy")
        {
            gameOver = true;
            Destroy(collision.gameObject);
        }

        // A windmill ends the run in slow motion; Update then eases timeScale back toward 1.
        if (collision.gameObject.tag == "windMill")
        {
            DoSlowmotion();
            gameOver = true;
            
        }
        
    }  
    
    /// <summary>
    /// Each weapon pickup enables its button and becomes the stored lastCheck choice, so the most
    /// recent pickup wins.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
        {
        if (collision.gameObject.tag == "coin")
        {
            // Removal waits 0.1 s, but the coin is counted at once.
            Destroy(collision.gameObject, 0.1f);
            coins = coins + 1;
        }
        if (collision.gameObject.tag == "arrow")
        {
            arrow.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "arrow");
        }
        if (collision.gameObject.tag == "knife")
        {
            knife.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "knife");
        }
        if (collision.gameObject.tag == "sword")
        {
            sword.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "sword");
        }
        if (collision.gameObject.tag == "spear")
        {
            spear.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "spear");
        }
        if (collision.gameObject.tag == "axe")
        {
            axe.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "axe");
        }
        if (collision.gameObject.tag == "shurikens")
        {
            shurikens.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "shurikens");
        }
        if (collision.gameObject.tag == "rocket")
        {
            rocket.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "rocket");
        }
        if (collision.gameObject.tag == "hammer")
        {
            hammer.interactable = true;
            Destroy(collision.gameObject);
            PlayerPrefs.SetString("lastCheck", "hammer");
        }
    }

    /// <summary>
    /// timeScale during slow motion; the physics step is scaled with it, 0.05 × 0.02 = 0.001 s.
    /// </summary>
    public float slowdownFactor = 0.05f;
    /// <summary>
    /// Real seconds for the Update recovery to raise timeScale from 0 to 1.
    /// </summary>
    public float slowdownLength = 2f;

    public void DoSlowmotion()
    {
        Time.timeScale = slowdownFactor;
        Time.fixedDeltaTime = Time.timeScale * .02f;
    }
   /// <summary>
   /// Ends the dash; WaitForSeconds uses scaled time, so slow motion stretches the 0.25 s.
   /// </summary>
   IEnumerator wait()
    {
        yield return new WaitForSeconds(.25f);
        move = false;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.constraints = RigidbodyConstraints2D.FreezePositionX;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
}
