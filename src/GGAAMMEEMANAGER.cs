/*
 * Runs a round of play. While Playing is true, each frame it drives the spawner, raises the shared
 * speed factor, and every duckNowTimerTIME seconds picks the wanted duck type. It also shows the
 * score and lives, and calls EndGame when lives are zero or less. Its static fields are the state
 * that ducks and the spawner read and change, so hits are scored against the current DuckNow.
 * PlayBUTTON and ReplayButton reset this state and start play, and the menu animator follows
 * through triggers.
 */
using TMPro;
using UnityEngine;

public class GGAAMMEEMANAGER : MonoBehaviour
{
    public Spawner SPAW;

    /// <summary>
    /// Shared multiplier for duck speed and spawn rate; it rises by 0.01 every difTickTime seconds,
    /// so with a 1 s tick it reaches 2 after 100 s.
    /// </summary>
    public static float speedModif = 1f;

    public static int score;

    public static int endCountDown;

    public int endCountDownSTART = 50;

    public static bool Playing;

    public static int DuckNow;

    private float difTick;

    public float difTickTime = 1f;

    private float duckNowTimer;

    public float duckNowTimerTIME = 20f;

    public Transform cursor;

    public Animator effe;

    public TextMeshProUGUI scoreT, livesT;

    public Animator menuAnim;

    public GameObject click;

    public GameObject[] kvaks;

    private void Start()
    {
        speedModif = 1f;
        score = 0;
        endCountDown = endCountDownSTART;
        difTick = 0f;
        speedModif = 1f;
        duckNowTimer = 0f;
        DuckNow = 0;
        Playing = false;
    }

    private void Update()
    {
        if (Playing)
        {
            difTick += Time.deltaTime;
            duckNowTimer += Time.deltaTime;
            SPAW.Spawn();
            if (difTick >= difTickTime)
            {
                difTick = 0f;
                speedModif += 0.01f;
            }

            if (duckNowTimer > duckNowTimerTIME)
            {
                duckNowTimer = 0f;
                // The draw widens with score: a draw below 20 gives type 0, so type 1 can first
                // appear at score 21, type 2 at 41 and type 3 at 61; capping at 79 keeps every
                // draw under 80, and at score 0 the draw is 0.
                var howmuchduks = score;
                if (howmuchduks >= 80)
                {
                    howmuchduks = 79;
                }

                var b4 = DuckNow;
                var a = Random.Range(0, howmuchduks);
                if (a < 20)
                {
                    DuckNow = 0;
                }
                else if (a < 40)
                {
                    DuckNow = 1;
                }
                else if (a < 60)
                {
                    DuckNow = 2;
                }
                else if (a < 80)
                {
                    DuckNow = 3;
                }

                if (b4 != DuckNow)
                {
                    effe.SetTrigger("light");
                }

                // The cursor needs four marker children ordered by type; all four are hidden, then
                // the marker for the new type is shown.
                cursor.GetChild(0).gameObject.SetActive(false);
                cursor.GetChild(1).gameObject.SetActive(false);
                cursor.GetChild(2).gameObject.SetActive(false);
                cursor.GetChild(3).gameObject.SetActive(false);
                cursor.GetChild(DuckNow).gameObject.SetActive(true);
            }

            scoreT.text = "" + score;
            livesT.text = "" + endCountDown;
            // Several hits in one frame can push lives below zero, and EndGame clears Playing so
            // this branch runs once.
            if (endCountDown <= 0)
            {
                EndGame();
            }
        }
    }

    /// <summary>
    /// Leaves the score, its text and any live ducks in place; ReplayButton clears the ducks when
    /// the next round starts.
    /// </summary>
    public void EndGame()
    {
        menuAnim.SetTrigger("End");
        Playing = false;
        difTick = 0f;
        speedModif = 1f;
        duckNowTimer = 0f;
        DuckNow = 0;
        cursor.GetChild(0).gameObject.SetActive(false);
        cursor.GetChild(1).gameObject.SetActive(false);
        cursor.GetChild(2).gameObject.SetActive(false);
        cursor.GetChild(3).gameObject.SetActive(false);
        cursor.GetChild(0).gameObject.SetActive(true);
    }

    public void PlayBUTTON()
    {
        sound();
        menuAnim.SetTrigger("Play");
        Playing = true;
        speedModif = 1f;
        score = 0;
        endCountDown = endCountDownSTART;
        difTick = 0f;
        difTickTime = 1f;
        DuckNow = 0;
        duckNowTimer = 0f;
        duckNowTimerTIME = 6f;
    }

    public void ReplayButton()
    {
        sound();
        // KillAll runs before Playing is set, so after EndGame the removed ducks' Destroyed calls
        // see Playing false and leave score and lives untouched.
        SPAW.KillAll();
        menuAnim.SetTrigger("Play");
        Playing = true;
        speedModif = 1f;
        score = 0;
        endCountDown = endCountDownSTART;
        difTick = 0f;
        difTickTime = 1f;
        DuckNow = 0;
        duckNowTimer = 0f;
        duckNowTimerTIME = 6f;
        scoreT.text = "" + score;
        livesT.text = "" + endCountDown;
    }

    public void ExitButton()
    {
        sound();
        ExitGame();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/DuckGameStudio");
    }

    private void sound()
    {
        // The exclusive upper bound lets any quack be picked, and kvaks must not be empty.
        var kval = Random.Range(0, kvaks.Length);
        var obj = Instantiate(kvaks[kval], transform.position, Quaternion.identity, transform.parent);
        Destroy(obj, 1);
        var obj2 = Instantiate(click, transform.position, Quaternion.identity, transform.parent);
        Destroy(obj2, 1);
    }
}
