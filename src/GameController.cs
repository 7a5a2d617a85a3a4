/*
 * Sets up and runs a race level: Start reads the saved level number, health and speed, places the
 * finish line, trims the field of motorcycles and gives AI riders a speed boost per level. A
 * coroutine repeatedly orders the motorcycles by z to assign places and points the arrow at the
 * nearest rival behind the player. Finish records the player's place and starts a three-second
 * timer, after which Update pauses time, adds cash to the saved balance and opens the win or fail
 * menu. Fail pauses and opens the fail menu at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public MotoAI player;
    public Biker me;
    public ProgressBar hp;
    public ProgressBar nitro;
    public Arrow arrow;

    public RectTransform winMenu, failMenu;
    public Text placeText;

    private int place;

    public Finish finish;

    public SceneLoader loader;

    private List<MotoAI> motos;

    private static GameController instance;

    /// <summary>
    /// Returns the controller that Awake registered; Awake overwrites instance unconditionally, so
    /// each newly loaded scene's controller replaces the previous one.
    /// </summary>
    public static GameController Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("GameController");
            instance = go.AddComponent<GameController>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    private int levelNum = 0;

    // Use this for initialization
    void Start ()
    {
        levelNum = PlayerPrefs.GetInt("levelNum", 0);
        Debug.Log("Level num" + levelNum);

        Vector3 t = finish.transform.position;
        // Race length grows with the level: level 0 puts the finish at z 1000, level 2 at z 2000.
        t.z = 1000 + levelNum * 500;
        finish.transform.position = t;

        int health = PlayerPrefs.GetInt("health", 3);

        int playerSpeed = PlayerPrefs.GetInt("speed", 20);
        player.speed = playerSpeed;
        player.nitroSpeed = 1.25f * playerSpeed;

        motos = new List<MotoAI>();
        motos.AddRange(FindObjectsOfType<MotoAI>());

        // Keeps 7 + 2·levelNum motorcycles, in whatever order FindObjectsOfType returned them.
        // Working from the end of the list, entries beyond that count are deactivated and removed,
        // but the player is skipped and lowers toTake by one. Example: 12 bikes at level 0 with
        // the player at index 9 make toTake 6, so indices 11, 10, 8, 7 and 6 go, leaving 7 bikes
        // including the player.
        int toTake = 7 + 2 * levelNum;
        for (int i = motos.Count - 1; i > toTake - 1 && i >= 0; --i)
        {
            if (motos[i] == player)
            {
                --toTake;
                continue;
            }

            motos[i].gameObject.SetActive(false);
            motos.RemoveAt(i);
        }

        Debug.Log(toTake + " " + motos.Count);

        for (int i = 0; i < motos.Count; ++i)
        {
            if (!motos[i].AI) continue;

            float ps = motos[i].speed;
            // Adds levelNum to both speeds of AI bikes only; at level 3, an AI with speed 20 races
            // at 23.
            motos[i].speed += levelNum;
            motos[i].nitroSpeed += levelNum;

            Debug.Log(motos[i].speed + " " + ps);
        }
 
        StartCoroutine(SortMotos());

        Debug.Log("Found " + motos.Count + " motos");

        if (me == null)
        {
            me = player.GetComponentInChildren<Biker>();
        }

        me.lifes = health;
        hp.SetMax(health);
        hp.SetVal(health);

        nitro.SetMax(5);
        nitro.SetVal(player.nitroStock);

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Every 0.05 seconds: destroyed entries are dropped, the list is bubble-sorted by descending z
    /// so index 0 is the leader, and each bike's place becomes its index plus one.
    /// </summary>
    IEnumerator SortMotos()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);

            // bubble sort
            bool repeat = true;
            while (repeat)
            {
                repeat = false;

                for (int i = 0; i < motos.Count - 1; ++i)
                {
                    if (motos[i] == null)
                    {
                        motos.RemoveAt(i);
                        continue;
                    }

                    int j = i + 1;

                    if (motos[j] == null)
                    {
                        motos.RemoveAt(j);
                        continue;
                    }

                    if (motos[i].transform.position.z < motos[j].transform.position.z)
                    {
                        repeat = true;
                        MotoAI t = motos[i];
                        motos[i] = motos[j];
                        motos[j] = t;
                    }
                }
            }

            int bestIndex = -1;
            float bestDist = 15f;

            for (int i = 0; i < motos.Count; ++i)
            {
                if (motos[i] == null) continue;
                if (player == null) continue;

                motos[i].place = i + 1;
                float dist = player.transform.position.z - motos[i].transform.position.z;
                // Picks the closest bike that is between 4 and 15 units behind the player; for
                // example, bikes 3, 6 and 12 units behind give the one 6 behind. With none in
                // range, the arrow is hidden.
                if (dist > 4f && dist < bestDist)
                {
                    bestDist = dist;
                    bestIndex = i;
                }
            }

            if (bestIndex >= 0 && bestDist < 15)
                arrow.SetPos(motos[bestIndex].transform.position);
            else
                arrow.Off();
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (finishTimer > 0)
            finishTimer -= Time.deltaTime;

        // Runs once per finish: finished is cleared at the end so the payout and the menus are not
        // repeated.
        if (finished && finishTimer <= 0)
        {
            Time.timeScale = 0f;

            Debug.Log(place);

            // Cash = 100·levelNum + 300 − 100·(place − 1), floored at 0; level 1 in place 2 gives
            // 100 + 200 = 300, while place 6 at level 0 gives 0.
            int cash = 100 * (levelNum) + (300 - 100 * (place - 1));
            if (cash < 0) cash = 0;

            int balance = PlayerPrefs.GetInt("balance");
            balance += cash;
            PlayerPrefs.SetInt("balance", balance);

            placeText.gameObject.SetActive(true);
            placeText.text = place + " place! " + cash + "$";

            // Places 1 to 3 count as a win.
            if (place < 4)
            {
                winMenu.gameObject.SetActive(true);                 
            }
            else
            {
                failMenu.gameObject.SetActive(true);              
            }

            finished = false;
        }
    }

    /// <summary>
    /// Refreshes both bars on every GUI event, which can happen several times per frame.
    /// </summary>
    void OnGUI()
    {
        hp.SetVal(me.lifes);
        nitro.SetVal(player.nitroStock);
    }

    public void Restart()
    {
        Time.timeScale = 1f;

        loader.LoadScene("LevelSelect");
    }

    private float finishTimer;
    private bool finished;

    public void Finish()
    {
        // The place comes from the last sorting pass at the moment the finish trigger fires, and
        // the result waits 3 seconds of scaled time.
        place = player.place;

        player.Finish();
        finished = true;
        finishTimer = 3;
    }

    public void Fail()
    {
        Debug.Log("Fail");

        Time.timeScale = 0f;

        // A fail is recorded as place 16.
        place = 16;
        player.place = 16;

        failMenu.gameObject.SetActive(true);
    }
}
