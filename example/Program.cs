// The start: does the host's part that Unity plays in the game. It builds the scene, runs frames
// of 1/60 s, turns typed commands into touches and button clicks, and prints what changed on the
// screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "commands: tap, wait S, energy, gum, left, right, buy, music, vibrate, quest, claim, reset, wipe\n";

    static Dictionary<(GameObject, string), string> shown = new Dictionary<(GameObject, string), string>();
    static readonly List<string> heard = new List<string>();

    /// <summary>Loads the scene, runs its first frame and says what the screen shows.</summary>
    public static string Start()
    {
        GameScene.Register();
        Engine.Report -= heard.Add;
        Engine.Report += heard.Add;
        shown.Clear();
        heard.Clear();
        SceneManager.LoadScene("Game");
        Engine.Step();
        return Look();
    }

    /// <summary>Carries out one command and says what changed on the screen.</summary>
    public static string Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var s = GameScene.current;
        var m = s.menu;
        if (words.Length == 0)
            return "";
        string said = words[0] switch
        {
            "tap" => Tap(s),
            "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) => Wait(seconds),
            "energy" => Click(m.upgradeEnergyButton, m.upgradeEnergy),
            "gum" => Click(m.upgradeGumButton, m.upgradeGum),
            "left" => Click(m.leftSkinButton, m.leftSkinButtonClick),
            "right" => Click(m.rightSkinButton, m.rightSkinButtonClick),
            "buy" => Click(m.skinPrice, m.buySkin),
            "music" => Click(m.musicButton, m.changeMusicButton),
            "vibrate" => Click(m.vibrateButton, m.changeVibrateButton),
            "quest" => Click(m.challengePanel, m.showChallengePanelClick),
            "claim" => Click(s.daily.timerButton.gameObject, s.daily.rewardClicked),
            "reset" => Click(s.resetButton, s.quests.resetButton),
            "wipe" => Click(s.clearButton, m.upgradeSomething),
            _ => Help,
        };
        return said + Look();
    }

    // A touch: the full-screen start button while the prompt is up, and the touch itself next frame.
    static string Tap(GameScene s)
    {
        if (Shown(s.startButton))
            s.slider.tapToStartClick();
        Engine.Touch();
        Engine.Step();
        return "";
    }

    static string Wait(float seconds)
    {
        Engine.Run(seconds);
        return "";
    }

    static string Click(GameObject button, Action onClick)
    {
        if (!Shown(button) || !OnScreen(button))
            return "  (" + button.name + " is hidden)\n";
        if (!button.GetComponent<Button>().interactable)
            return "  (" + button.name + " is not active now)\n";
        onClick();
        Engine.Step();
        return "";
    }

    // Shown: switched on, not scaled away to nothing.
    static bool Shown(GameObject o)
    {
        if (!o || !o.activeInHierarchy)
            return false;
        for (var t = o.transform; t != null; t = t.parent)
            if (Mathf.Abs(t.localScale.x) < 0.05f || Mathf.Abs(t.localScale.y) < 0.05f)
                return false;
        return true;
    }

    // On the screen: the centre lies in the 1080 x 1920 area around (0, 0) that the scene assumes.
    static bool OnScreen(GameObject o)
    {
        var p = o.transform.position;
        return Mathf.Abs(p.x) <= 540 && Mathf.Abs(p.y) <= 960;
    }

    /// <summary>Texts and pictures that changed, what was heard, and the marker while it runs.</summary>
    static string Look()
    {
        var s = GameScene.current;
        var now = new Dictionary<(GameObject, string), string>();
        foreach (var o in s.objects)
            if (Shown(o))
            {
                var text = o.GetComponent<Text>();
                if (text && text.text != "" && text.color.a > 0.05f)
                    now[(o, "text")] = text.text;
                var image = o.GetComponent<Image>();
                if (image && image.sprite && image.color.a > 0.05f)
                    now[(o, "picture")] = "[" + image.sprite.name + "]";
            }
        var said = new StringBuilder();
        foreach (var item in now)
            if (!shown.TryGetValue(item.Key, out var before) || before != item.Value)
                said.Append("  " + item.Key.Item1.name + ": " + item.Value + "\n");
        foreach (var item in shown)
            if (item.Key.Item1 && !now.ContainsKey(item.Key))
                said.Append("  " + item.Key.Item1.name + ": (gone)\n");
        shown = now;
        foreach (var line in heard)
            said.Append("  " + line + "\n");
        heard.Clear();
        if (s.slider.sliderMovement)
            said.Append("  marker: " + Marker(s.slider) + "\n");
        return said.ToString();
    }

    /// <summary>Where the marker stands: 0 at the bottom, 100 at the top.</summary>
    public static int Marker(SliderController slider)
    {
        return (int)Math.Round((slider.sliderButton.transform.localPosition.y - slider.downSliderY) * 100 / (slider.topSliderY - slider.downSliderY));
    }
}

public static class Program
{
    public static void Main()
    {
        var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BubbleGum");
        Directory.CreateDirectory(data);
        Engine.prefsFile = Path.Combine(data, "prefs.json");
        Engine.log = new StreamWriter(Path.Combine(data, "Player.log")) { AutoFlush = true };

        Console.Write(Host.Start() + Host.Help);
        Console.Out.Flush();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            Console.Write(Host.Command(line));
            Console.Out.Flush();
        }
    }
}
