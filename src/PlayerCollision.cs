/*
 * Ends a level run for the player object: trigger contacts are matched against three tag lists to
 * call Death, Win or collect an item. Death and Win share the FFinish guard, so only the first of
 * them in a life has any effect; each pauses the level timer, disables the camera's radar arrows,
 * spawns particles, plays a sound and disables the map button. Update also kills the player below
 * a height of 4 and, after a win, makes the body kinematic once a three-second countdown ends.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerCollision : MonoBehaviour
{

    [Header("Win Attributes")]

    public List<string> WinTags = new List<string>();
    public GameObject WinParticles;
    public AudioClip WinSound;

    [Header("Collection Attributes")]
    public List<string> CollectablesTags = new List<string>();

    [Header("Alive Bool")]
    public bool Alive = true;

    [Header("Death Attributes")]

    public List<string> DeathTags = new List<string>();
    public AudioClip CollectStarSound;
    public AudioClip CollectCoinSound;
    public int DeathCount = 0;
    public GameObject DeathParticles;
    public AudioClip DeathSound;

    bool  FFinish;
    float FKinematicDelay;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // PlayerPrefs.GetInt gives 0 when the key has never been saved.
        DeathCount = PlayerPrefs.GetInt("DeathCount");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The three lists are checked independently, so a tag in both death and win lists would
        // call both, with the guard letting only Death act.
        if (DeathTags.Contains(other.gameObject.tag))
        {
            Death();
        }

        if (WinTags.Contains(other.gameObject.tag))
        {
            Win();
        }

        if (CollectablesTags.Contains(other.gameObject.tag))
        {
            CollectableItemScript _script = other.gameObject.GetComponent<CollectableItemScript>();
            // RemoveItem returns false for an item already taken, so a second trigger contact
            // never counts it again.
            if (_script != null && _script.RemoveItem())  //隱藏物件
            {
                switch (other.gameObject.tag)
                {
                    case "Star":
                        TTimer_Group.Instance.Add_Star(other.transform.position);
                        THelper.PlaySound(CollectStarSound);
                        break;

                    case "Coin":
                        TTimer_Group.Instance.Add_Coin();
                        THelper.PlaySound(CollectCoinSound);
                        break;
                }
            }
        }
    }

    private void Death()
    {
        if (FFinish)
            return;
        FFinish = true;

        //失敗時暫停
        TTimer_Group.Instance.Pause();

        //Client:// 一次扣除 1 生命力
        TClient.Instance.Req_Update_Life("death");

        TRadarArrows _script = Camera.main.GetComponent<TRadarArrows>();
        _script.enabled = false;

        var _a = (GameObject)Instantiate(DeathParticles, transform.position, transform.rotation);
        THelper.PlaySound(DeathSound);
        // The player is deactivated rather than destroyed before the curtain restarts the level.
        gameObject.SetActive(false);

        //重新開始關卡
        GameObject.Find("Curtain").GetComponent<CurtainScript>().DeathRestart();

        TMap_Manger.Instance.Disabled_Button();
    }

    private void Win()
    {
        if (FFinish)
            return;
        FFinish = true;

        //Client // 關卡更新
        TMap_Client.Instance.Req_Update_Level(TMap_Manger.Instance.Level, TTimer_Group.Instance.Star, TTimer_Group.Instance.Time_Sec);

        TRadarArrows _script = Camera.main.GetComponent<TRadarArrows>();
        _script.enabled = false;

        var _a = (GameObject)Instantiate(WinParticles, transform.position, transform.rotation);
        THelper.PlaySound(WinSound);

        var _wm = GameObject.Find("WinMenu").GetComponent<WinMenuScript>();
        _wm.Win();

        Rigidbody2D _rb = gameObject.GetComponent<Rigidbody2D>();
        // A drag of 20 brakes the player quickly, since its own control script is switched off
        // below.
        _rb.drag = 20;

        gameObject.GetComponent<TPlayer>().enabled = false;
        TTimer_Group.Instance.Pause();

        FKinematicDelay = 3;
        TMap_Manger.Instance.Disabled_Button();
    }

    void Update()
    {
        //death if fall out of bounds
        if (transform.position.y < 4)
        {
            // Called every frame while below 4; repeats, even after a win, return at once through
            // FFinish.
            Death();
        }

        if (FKinematicDelay > 0)
        {
            FKinematicDelay -= Time.deltaTime;
            if (FKinematicDelay <= 0)
            {
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            }
        }
    }
}
