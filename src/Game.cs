/*
 * Runs the level clock: it holds the scroll speed that other objects read, ramps it on each 0.05 s
 * tick and turns it into the distance score. Start holds speed at zero and input off, then a start
 * coroutine restores both. Dash, HitPause and Pause change speed or IsPaused for set times.
 * StopGame saves score and coins, then either shows the end popup or returns to level selection.
 */
using System.Collections;
using UnityEngine;

public class Game : MonoBehaviour
{
    menuCoins travelscore;
    menuCoins coins;
    public Animator endscreen;
    public Animator princessAnimator;
    private TextMesh endscore;
    private float tempSpeed;
    private float dashTempSpeed;
    private float hitPauseTemp;
    private PlayerSaveData data;
    private float distance;
    public float speed = 3f;
    /// <summary>
    /// The ramp lowers speed on each tick only while speed is still above this value.
    /// </summary>
    public float maxSpeed = -10.0f;
    public float speedIncrease = 0.025f;

    public bool IsPaused;
    public bool Dashing;
    public bool IncreaseSpeed;

    private Animator mainCameraAnim;

    private GameObject pauseFade;
    private GameObject princess;

    private PlayerControl playerControl;
    private SpriteRenderer countdownText;
    public Sprite[] countdownSprites;

    public bool hitPause;

    private CakeSpawner cakes;

    void Awake()
    {
        countdownText = GameObject.Find("Countdown").GetComponent<SpriteRenderer>();
        princess = GameObject.FindGameObjectWithTag("Princess");
        princessAnimator = GameObject.FindGameObjectWithTag("Princess").GetComponent<Animator>();
        endscore = GameObject.FindWithTag("endscore").GetComponent<TextMesh>();
        travelscore = GameObject.FindWithTag("TravelScore").GetComponent<menuCoins>();
        coins = GameObject.FindWithTag("CoinScore").GetComponent<menuCoins>();
        mainCameraAnim = GameObject.FindWithTag("MainCamera").GetComponent<Animator>();
        pauseFade = GameObject.Find("pausefade");
        playerControl = GameObject.Find("Player").GetComponent<PlayerControl>();
        cakes = gameObject.GetComponent<CakeSpawner>();
    }

    void Start()
    {
        pauseFade.SetActive(false);
        distance = 0;
        travelscore.SetCoinAmount(0);
        // The configured speed is parked in tempSpeed, and speed stays 0 until a start coroutine
        // copies it back.
        tempSpeed = speed;
        speed = 0;
        IncreaseSpeed = false;
        StartCoroutine("update");

        // If the princess intro has already played, the princess is hidden and play starts after
        // 0.1 s. Otherwise the full intro timing runs and then sets the flag.
        if (StaticVariables.princessShown)
        {
            princess.SetActive(false);
            StartCoroutine("princessAnimationStart");
        }
        else
        {
            StartCoroutine("princessStart", 5f);
        }
        IsPaused = false;

        // Input is turned off just after start and turned back on by EnableInput from either start
        // coroutine.
        Invoke("DisableInput", 0.01f);
    }

    public void DisableInput()
    {
        playerControl.PauseAnimation();
    }

    public void EnableInput(float delay = 0)
    {
        StartCoroutine(enableInput(delay));
    }

    IEnumerator enableInput(float delay)
    {
        yield return new WaitForSeconds(delay);
        playerControl.PlayAnimation();
    }

    public void SlowDownGameSpeed(float amount)
    {
        // Cuts speed by a fraction of itself: amount 0.2 on speed -10 gives -8.
        speed = speed - (speed * amount);
    }

    public void HitPause()
    {
        hitPause = true;
        IsPaused = true;
        // IsPaused is held for 0.04 s, which freezes the update tick and everything else that
        // reads IsPaused. Then both flags clear.
        StartCoroutine("SetGameSpeed");
    }

    IEnumerator SetGameSpeed()
    {
        yield return new WaitForSeconds(0.04f);
        hitPause = false;
        IsPaused = false;
    }

    public void Dash()
    {
        Dashing = true;
        // Triples speed for the burst: speed -4 gives dashTempSpeed -8 and a new speed of -12.
        dashTempSpeed = speed * 2;
        mainCameraAnim.SetTrigger("Dash");
        speed = speed + dashTempSpeed;
        StartCoroutine("dash", dashTempSpeed);
    }

    IEnumerator dash(float speedIncrease)
    {
        yield return new WaitForSeconds(0.3f);
        // Subtracting the negative boost undoes it: -12 - (-8) returns -4. Dashing then stays true
        // for 0.45 s longer.
        if (speed < 0)
        {
            speed = speed - speedIncrease;
        }
        StartCoroutine("DashInterval", 0.45f);
    }

    IEnumerator DashInterval(float time)
    {
        yield return new WaitForSeconds(time);
        Dashing = false;
    }

    IEnumerator princessStart(float wait)
    {
        // With wait 5, this is about 4.17 s before the laugh and about 1.79 s more before play
        // starts.
        yield return new WaitForSeconds(wait / 1.2f);
        AudioManager._PlaySound("orclaugh");
        yield return new WaitForSeconds(wait / 2.8f);
        EnableInput();
        speed = tempSpeed;
        IncreaseSpeed = true;
        StaticVariables.princessShown = true;

    }

    IEnumerator princessAnimationStart()
    {
        yield return new WaitForSeconds(0.1f);
        EnableInput();
        speed = tempSpeed;
        IncreaseSpeed = true;
    }

    IEnumerator update()
    {
        while (true)
        {
            if (!IsPaused)
            {
                if (IncreaseSpeed)
                {
                    if (speed > maxSpeed)
                    {
                        speed = speed - speedIncrease * Time.deltaTime;
                    }
                    // Each tick adds -speed/50: at speed -5 that is 0.1 per tick, about 2 per
                    // second, shown truncated to an int.
                    distance += -speed / 50;
                    travelscore.SetCoinAmount((int)distance);
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void StopGame(bool showGameOver)
    {
        cakes.spawningCakes = false;
        speed = 0;
        IncreaseSpeed = false;
        // Score and coins are saved and written out before either branch, so both exit paths keep
        // them.
        SaveScore(StaticVariables.currentLevelIndex, travelscore.score);
        SaveCoins(this.coins.GatheredScore);
        endscore.text = travelscore.score.ToString();
        PlayerSave.Save();

        if (showGameOver)
        {
            this.DisableInput();
            GameObject.Find("PlayerObject").SetActive(false);
            endscreen.SetTrigger("POPUP");
        }
        else
        {
            // Unused assets are unloaded and memory collected before level selection loads.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            Application.LoadLevel("levelSelection");
        }
    }

    private void SaveScore(int levelNumber, int score)
    {
        PlayerSave.AddHighscore(levelNumber, score);
    }

    private void SaveCoins(int coins)
    {
        PlayerSave.AddCoins(coins);
    }

    private void windowStateChanged(bool state)
    {
        // Only a pause (state true) acts here. Resuming the app leaves the game paused until
        // UnPause is called.
        if (state)
            Pause();
    }

    public void Pause()
    {
        cakes.spawningCakes = false;
        playerControl.PauseAnimation();
        playerControl.enabled = false;
        pauseFade.SetActive(true);
        IsPaused = true;
    }

    public void UnPause()
    {
        // Reverses Pause step by step: cake spawning, the player component and its animation, the
        // fade, then IsPaused.
        cakes.spawningCakes = true;
        playerControl.enabled = true;
        playerControl.PlayAnimation();
        pauseFade.SetActive(false);
        IsPaused = false;
    }

    private void OnApplicationPause(bool state)
    {
        windowStateChanged(state);
    }

    void OnApplicationFocus()
    {
    }

    public void shakeScreen()
    {
        Camera.main.GetComponent<Animator>().SetTrigger("Shake");
    }

    IEnumerator harlemShake()
    {
        // Three left steps and three right steps of 0.3 units, 0.08 s apart, so the camera ends
        // where it began.
        for (int i = 0; i < 6; i++)
        {
            if (i % 2 == 0)
            {
                Camera.main.transform.Translate(Vector3.left * 0.3f);
            }
            else
            {
                Camera.main.transform.Translate(Vector3.right * 0.3f);
            }
            yield return new WaitForSeconds(0.08f);

        }
    }

    IEnumerator Wait(float wait = 0)
    {
        int index = 0;
        while (index < countdownSprites.Length)
        {
            countdownText.sprite = countdownSprites[index];
            // Each countdown sprite shows for wait/3 seconds, and the sprite is cleared after the
            // last one.
            yield return new WaitForSeconds(wait / 3);
            index++;
        }

        countdownText.sprite = null;
    }
}
