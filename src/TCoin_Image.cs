/*
 * Plays queued fade animations on a UI image one at a time: Add_Cmd enqueues a command with a
 * delay and optional callback, and Update starts the next one as a coroutine only while FBusy_Flag
 * is clear. Each coroutine waits out its delay in fixed steps, animates scale and alpha over half
 * a second, runs the callback and then clears the flag so the next command can start.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TCoin_Image : MonoBehaviour
{
    public enum TCmd
    {
        None,
        FadeIn,
        FadeOut,
    }

    private class TCmd_Data
    {
        public float Delay_Time;
        public TCmd Cmd;

        public Action Finish_callback;
    }

    public Color color { get { return Self_Image.color; } set { Self_Image.color = value; } }
    
    Queue<TCmd_Data> FCmd_Data_Queue;

    Image   Self_Image;
    float   FDelay_Time;
    bool    FBusy_Flag;

    void Awake()
    {
        FCmd_Data_Queue = new Queue<TCmd_Data>();

        Self_Image = GetComponent<Image>();
        // The image starts fully transparent until a fade-in shows it.
        Self_Image.color = new Color(1, 1, 1, 0);
    }

    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!FBusy_Flag && FCmd_Data_Queue.Count > 0)
        {
            FBusy_Flag = true;

            var _obj = FCmd_Data_Queue.Dequeue();
            switch (_obj.Cmd)
            {
                case TCmd.FadeIn:
                    StartCoroutine(OnCoroutine_FadeIn(_obj.Delay_Time, _obj.Finish_callback));
                    break;

                case TCmd.FadeOut:
                    StartCoroutine(OnCoroutine_FadeOut(_obj.Delay_Time, _obj.Finish_callback));
                    break;
            }
        }
    }

    /// <summary>
    /// Commands run in the order added; a new command waits until the running one finishes.
    /// </summary>
    public void Add_Cmd(float _delay_time, TCmd _cmd, Action _finish_callback = null)
    {
        var _obj = new TCmd_Data();
        _obj.Delay_Time = _delay_time;
        _obj.Cmd = _cmd;
        _obj.Finish_callback = _finish_callback;

        FCmd_Data_Queue.Enqueue(_obj);
    }

    IEnumerator OnCoroutine_FadeIn(float _delay_time, Action _callback)
    {
        // The delay is consumed in fixed steps, so 0.1 s with a 0.02 s fixed step waits five
        // steps; zero or negative delays skip the wait.
        while (_delay_time > 0)
        {
            yield return new WaitForFixedUpdate();
            _delay_time -= Time.fixedDeltaTime;
        }

        Self_Image.transform.localScale = Vector3.zero;
        Self_Image.color = new Color(1, 1, 1, 1);

        float _max = 0.50f;
        float _t = 0;
        while (_t < _max)
        {
            // Grows from zero to full size over 0.5 s, at full opacity.
            Self_Image.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _t / _max);

            _t += Time.fixedDeltaTime;
            // Stops just before the end value, so full size is set after the loop.
            if (_t >= _max)
                break;
            yield return new WaitForFixedUpdate();
        }
        Self_Image.transform.localScale = Vector3.one;

        // The callback runs before the flag clears, so commands it enqueues start on a later
        // Update.
        _callback?.Invoke();
        FBusy_Flag = false;
    }

    IEnumerator OnCoroutine_FadeOut(float _delay_time, Action _callback)
    {
        while (_delay_time > 0)
        {
            yield return new WaitForFixedUpdate();
            _delay_time -= Time.fixedDeltaTime;
        }

        Self_Image.transform.localScale = Vector3.one;
        Self_Image.color = new Color(1, 1, 1, 1);

        float _max = 0.50f;
        float _t = 0;
        while (_t < _max)
        {
            // Grows to three times size while alpha falls: at _t 0.25, scale is 2 and alpha 0.5.
            Self_Image.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 3, _t / _max);
            Self_Image.color = new Color(1, 1, 1, 1 - _t / _max);

            _t += Time.fixedDeltaTime;
            if (_t >= _max)
                break;
            yield return new WaitForFixedUpdate();
        }

        Self_Image.color = new Color(1, 1, 1, 0);
        _callback?.Invoke();
        FBusy_Flag = false;
    }
}
