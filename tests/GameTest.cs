using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example host does, from a clean state and a fixed seed, and
/// reads what the player would see or hear from the host's output.
/// </summary>
public abstract class GameTest
{
    static readonly RuntimePlatform machine = Application.platform;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Application.platform = machine;
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
        Host.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<Text>(name).text; }
    protected static GameObject Player { get { return GameObject.FindGameObjectsWithTag("Player")[0]; } }
    protected static GameManager Game { get { return Get<GameManager>("GameManager"); } }

    protected static void Menu() { Do("wait 1.1"); }

    protected static void Level() { Do("wait 1.1", "call MMenuManager PlayGame", "wait 0.1"); }

    // Puts one of Kreator's obstacles on the line at x, from where it moves left onto the character.
    protected static GameObject Spawn(int totem, float x)
    {
        return UnityEngine.Object.Instantiate(Get<Kreator>("Kreator").totems[totem], new Vector3(x, 0f, 0f), Quaternion.identity);
    }

    // Runs frames until the condition holds, at most the given seconds.
    protected static void Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
    }

    protected void Dies()
    {
        Spawn(4, Player.transform.position.x + 0.2f);
        Do("wait 0.5");
    }

    protected bool Printed(string line) { return output.ToString().Contains(line); }
}
