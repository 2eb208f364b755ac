/*
 * Timer measures repeating intervals on game time or real time and counts how many have passed,
 * and TimerManager keeps a list of timers that it polls once per frame from Update. Each poll
 * calls IsTick, which restarts the interval when it fires. The manager then runs the timer's
 * OnTick callback and drops the timer once HasMoreTicks says its tick budget is spent. AddTimer
 * returns the ID that RemTimer takes, and Instance is assigned in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    public delegate void dOnTick();

    public Timer(float duration, bool realtime)
    {
        this.id = NEXT_ID++;
        this.duration = duration;
        this.realtime = realtime;
        // A realtime timer runs on real time, so it keeps running while timeScale is 0.
        this.startTime = Now();
        this.OnTick = null;
        // A maxTicks of 0 makes HasMoreTicks return true at every check, so this timer repeats
        // without limit and has no callback to run.
        this.maxTicks = 0;
    }

    public Timer(float duration, bool realtime, int maxticks, dOnTick OnTick)
    {
        this.id = NEXT_ID++;
        this.duration = duration; 
        this.realtime = realtime;
        this.startTime = Now();
        this.maxTicks = maxticks;
        this.OnTick = OnTick;
    }

    /// <summary>
    /// Shared by every timer and bumped in each constructor, so IDs start at 1 and differ from
    /// timer to timer.
    /// </summary>
    private static int NEXT_ID = 1;

    private int id;
    private float startTime;
    private float duration = 1.0f;
    private bool realtime;

    public dOnTick OnTick;
    private int maxTicks;
    private int ticks;

    private float Now()
    {
        return realtime ? Time.realtimeSinceStartup : Time.time;
    }

    public bool IsTick()
    {
        if (!this.HasMoreTicks())
            return false;

        float now = Now();
        if (now >= this.startTime + this.duration)
        {
            // The next interval counts from this check, not from the due time, so lateness is not
            // carried over: with duration 1 and a check at 1.02, the next tick is due at 2.02. A
            // call counts at most one tick however much time has passed.
            this.startTime = now;

            ticks++;

            return true;
        }

        return false;
    }

    public float GetRemainingTime()
    {
        float now = Now();

        if (now >= this.startTime + this.duration)
        {
            return 0;
        }

        return this.startTime + this.duration - now;
    }

    public bool HasMoreTicks()
    {
        return maxTicks <= 0 || maxTicks > ticks;
    }

    public int ID()
    {
        return id;
    }
}

public class TimerManager : MonoBehaviour
{
    public static TimerManager Instance;

    private List<Timer> timers = new List<Timer>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // A timer is removed only after its final tick; i-- keeps the next timer from being
        // skipped after the removal. The tick may remove timers itself, so the timer is removed by
        // reference.
        for (int i = 0; i < timers.Count; i++)
        {
            Timer timer = timers[i];
            if (timer.IsTick())
            {
                if (timer.OnTick != null)
                    timer.OnTick();

                if (!timer.HasMoreTicks())
                {
                    timers.Remove(timer);
                    i--;
                }
            }
        }
    }
    public int AddTimer(Timer t)
    {
        timers.Add(t);
        return t.ID();
    }

    public void RemTimer(int id)
    {
        for (int i = 0; i < timers.Count; i++)
        {
            if (timers[i].ID() == id)
            {
                timers.RemoveAt(i);
                return;
            }
        }
    }
    public void Clear()
    {
        timers.Clear();
    }
}
