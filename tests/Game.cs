using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Drives the example's scene as a player would: saved data set beforehand, commands, timed taps.</summary>
static class Game
{
    /// <summary>All that the commands printed since the launch.</summary>
    public static readonly StringBuilder Said = new StringBuilder();

    public static GameScene Scene => GameScene.current;

    /// <summary>A first launch; with prefs, the defaults are written first and prefs changes them. Then a second to look around.</summary>
    public static void Launch(Action prefs = null)
    {
        Engine.prefsFile = null;
        PlayerPrefs.DeleteAll();
        if (prefs != null)
        {
            new GameObject("Main Camera").AddComponent<CameraController>();
            prefs();
        }
        Relaunch();
    }

    /// <summary>A later launch, with the saved data as it is.</summary>
    public static void Relaunch()
    {
        Said.Clear();
        Said.Append(Host.Start());
        Do("wait 1");
    }

    public static void TutorialDone()
    {
        foreach (var step in new[] { "Ed_Tap", "Ed_Bar", "Ed_Energy", "Ed_Gum", "Ed_Q" })
            PlayerPrefs.SetInt(step, 1);
    }

    public static string Do(string command)
    {
        var said = Host.Command(command);
        Said.Append(said);
        return said;
    }

    public static string Text(GameObject o) => o.GetComponent<Text>().text;

    public static string Energy => Text(Scene.slider.energyBarScoreText);

    public static float MarkerScore => (Scene.slider.sliderButton.transform.localPosition.y - Scene.slider.downSliderY) * 100 / (Scene.slider.topSliderY - Scene.slider.downSliderY);

    /// <summary>Waits for the marker to stand from..to away from the zone's middle and taps; false when that does not come.</summary>
    public static bool TapWithin(float from, float to, Action eachFrame = null)
    {
        for (int frame = 0; frame < 60 * 20; frame++)
        {
            var slider = Scene.slider;
            var away = Mathf.Abs(slider.perfectScore - MarkerScore);
            if (slider.sliderMovement && away >= from && away < to)
            {
                Do("tap");
                return true;
            }
            Engine.Step();
            eachFrame?.Invoke();
        }
        return false;
    }

    public static bool TapPerfect(Action eachFrame = null) => TapWithin(0, Scene.slider.perfectWidth, eachFrame);

    public static bool TapDefault() => TapWithin(Scene.slider.perfectWidth, Scene.slider.defaultWidth);

    public static bool TapMiss() => TapWithin(Scene.slider.defaultWidth, 100);

    /// <summary>Runs frames until the condition holds, at most the given seconds; says whether it came.</summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (condition())
                return true;
            Engine.Step();
        }
        return condition();
    }
}
