/*
 * Animates a reward summary. Start sets fixed targets for the race, safe-driving, time and event
 * prizes plus their total, then runs five coroutines at once. Each coroutine raises its own
 * counter by one per physics step and writes it to its Text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUpdate : MonoBehaviour
{
    int Race;
    int TargetRace;
    int Safe;
    int TargetSafe;
    int time;
    int Targettime;
    int Eventt;
    int TargetEvent;
    int total;
    int TargetTotal;

    public Text RaceComplete;
    public Text SafeDriving;
    public Text TimeBonus;
    public Text EventPrize;
    public Text TotalPrize;
    // Start is called before the first frame update
    void Start()
    {
        Race = 0;
        Safe = 0;
        time = 0;
        Eventt = 0;
        total = 0;
        TargetRace = 500;
        TargetSafe = 300;
        Targettime = 200;
        TargetEvent = 150;
        // The total target is 500 + 300 + 200 + 150 = 1150, so its counter runs longest: at a 0.02
        // s fixed step it takes 23 s, against 10 s for the race counter.
        TargetTotal = TargetRace + TargetSafe + Targettime+TargetEvent;
        StartCoroutine("Counter");
        StartCoroutine("Counter1");
        StartCoroutine("Counter2");
        StartCoroutine("Counter3");
        StartCoroutine("Counter4");
    }

    IEnumerator Counter()
    {
        // The increment comes before the first yield, so the text shows 1 right away and ends
        // exactly at the target.
        while (Race < TargetRace)
        {
            Race++;
            RaceComplete.text = Race.ToString();
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Counter1()
    {
        while (Safe < TargetSafe)
        {
            Safe++;
            SafeDriving.text = Safe.ToString();
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Counter2()
    {
        while (time < Targettime)
        {
            time++;
            TimeBonus.text = time.ToString();
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Counter3()
    { 
        while (Eventt < TargetEvent)
        {
            Eventt++;
            EventPrize.text = Eventt.ToString();
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Counter4()
    { 
        while (total < TargetTotal)
        {
            total++;
            TotalPrize.text = total.ToString();
            yield return new WaitForFixedUpdate();
        }
    }
}
