using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from nothing, builds the scenes with the example's builders and drives them as a
/// user would: frames, taps, button clicks and the native side's answers.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Out = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        Scenes.Install();
        ScreenShake.isShaking = false;
        Console.SetOut(Out);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
    }

    /// <summary>The splash, then the main scene's menu with the ball shown; the tutorial already seen unless asked.</summary>
    protected static void Boot(bool seenTutorial = true)
    {
        if (seenTutorial)
        {
            PlayerPrefs.SetInt("JoinFirst", 1);
        }
        Host.LoadScene(0);
        Host.Pause(false);
        Host.Run(2.5f);
    }

    protected static Player Ball { get { return MonoBehaviourHelper.player; } }
    protected static GameManager Game { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }

    protected static void Click(string name)
    {
        Assert.True(Program.Click(name), "no active button " + name);
        Host.Frame();
    }

    protected static void Send(string method, string arg)
    {
        GameObject.Find("SDK").SendMessage(method, arg);
        Host.Frame();
    }

    protected static GameObject Find(string name)
    {
        return Host.Active().Find(go => go.name == name);
    }

    protected static string TextOf(string name)
    {
        GameObject go = Find(name);
        Assert.True(go != null, name + " is not shown");
        return go.GetComponent<Text>().text;
    }

    protected static void Tap()
    {
        Host.Press();
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    /// <summary>Waits until the ball is over the gap (or away from it) and taps.</summary>
    protected static void TapWhen(bool overGap)
    {
        for (int i = 0; i < 1200 && (Ball.isTouchNext == 1) != overGap; i++)
        {
            Host.Frame();
        }
        Assert.Equal(overGap, Ball.isTouchNext == 1);
        Tap();
    }

    /// <summary>Start from the menu, the first tap sets the ball turning.</summary>
    protected static void StartPlaying()
    {
        Click("BtnStart");
        Host.Run(1);
        Tap();
    }

    /// <summary>A tap away from the gap, then the game-over screen once the shake is over.</summary>
    protected static void Lose()
    {
        TapWhen(false);
        Host.Run(2);
    }
}
