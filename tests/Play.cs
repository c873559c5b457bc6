using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and clock are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's gameplay scene on a fresh save, with what the scene logs kept for reading.</summary>
static class Play
{
    static StringWriter output;

    public static GameScene Load(int level = 0, int car = 3, int mode = 0, int storedSpeed = 0)
    {
        Console.SetOut(output = new StringWriter());
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Total_Speed", storedSpeed);
        return GameScene.Load(level, car, mode);
    }

    public static int Said(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    public static int[] Active(GameObject[] objects) => Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf).ToArray();
}
