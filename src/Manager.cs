/*
 * Holds the round state: a countdown ticked once a second, the coin count, a glich level
 * recomputed every frame, and a hard flag that lasts 120 seconds. During the first three seconds
 * its trigger collects touching SpawnRotators; SpawnLevel then spawns each one and disables the
 * collider. Collecting maxCoins wins, GameOver loses, and both return to the Menu scene after four
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public int glich = 5;
    public int startTime = 300;
    public int maxCoins = 100;
    public bool spawn;

    private BoxCollider boxCollider;
    public List<SpawnRotator> spawns = new List<SpawnRotator>();
    private int curTime;
    private int coinCount;

    public Text scoreText;
    public Text glichText;

    private bool cursorHide = true;
    public GameObject gameover;
    public GameObject gamewin;

    private bool hard;

    // Start is called before the first frame update
    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        Invoke("SpawnLevel", 3);
        InvokeRepeating("Timer", 0, 1);
        // Set in the same Start, so it is in place before the first Timer call runs.
        curTime = startTime;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        FindObjectOfType<AudioManager>().Play("Main");
    }

    public void HardOn()
    {
        hard = true;
        Invoke("HardOff", 120);
    }

    public void HardOff()
    {
        hard = false;
    }

    public bool IsHard()
    {
        return hard;
    }

    public void GetCoin()
    {
        FindObjectOfType<AudioManager>().Play("GetCoin");
        coinCount += 1;
        if(coinCount >= maxCoins)
        {
            GameComplete();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collide spawner");
        if(other.GetComponent<SpawnRotator>())
        {
            Debug.Log("Add spawner");
            spawns.Add(other.GetComponent<SpawnRotator>());
        }
    }

    private void Timer()
    {
        // Stops at zero; nothing here acts when time runs out.
        if(curTime > 0)
        {
            curTime -= 1;
        }
    }

    private void SetGlich()
    {
        // Gives 15 points for elapsed time plus 85 for coins, from 0 to 100: with startTime 300,
        // curTime 150 and 50 of 100 coins, 7.5 + 42.5 gives 50; the cast truncates.
        glich = (int)(((float)startTime - (float)curTime) / startTime * 15f + (float)coinCount / (float)maxCoins * 85f);
    }

    // Update is called once per frame
    void Update()
    {
        // The labels show the glich value from the previous frame, because SetGlich runs after
        // them.
        scoreText.text = coinCount.ToString();
        glichText.text = glich.ToString();

        SetGlich();

        if (Input.GetKeyDown(KeyCode.L)) Restart();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles between a free, visible cursor and a hidden, locked one.
            if (cursorHide)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Cursor.visible = false;
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                Cursor.lockState = CursorLockMode.Locked;
            }
            cursorHide = !cursorHide;
        }
          
    }

    private void GameComplete()
    {
        Debug.Log("GAME COMPLETE!!!");
        gamewin.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Invoke("LoadMenu", 4);
        FindObjectOfType<AudioManager>().Stop("Main");
    }

    public void GameOver()
    {
        Debug.Log("GAME OVER!!!");
        gameover.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Invoke("LoadMenu", 4);
        FindObjectOfType<AudioManager>().Stop("Main");
    }

    private void Restart()
    {
        SceneManager.LoadScene("TestRoom");
    }

    private void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    private void SpawnLevel()
    {
        // Drops spawners destroyed since they were collected.
        spawns.RemoveAll(item => item == null);
        for(int i = 0; i < spawns.Count; i++)
        {
            spawns[i].Spawn();
        }
        // No more spawners are collected after this.
        boxCollider.enabled = false;
    }
}
