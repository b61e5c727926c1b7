using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scenes, starts with "Menu", and runs frames as the typed
/// commands on standard input ask, one a line, until the input ends.
/// </summary>
public static class Program
{
    const string Help = "commands: run SECONDS | press KEY | hold KEY SECONDS | mouse X Y | click | start | window WIDTH HEIGHT | status";

    public static void Main(string[] args)
    {
        string stage = args.Length >= 2 && args[0] == "--stage" ? args[1] : null;
        if (stage != null && !Scenes.Stages.Contains(stage))
        {
            Console.Error.WriteLine("stages: " + string.Join(", ", Scenes.Stages));
            Environment.Exit(2);
        }
        Scenes.Register(stage);
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            try
            {
                Do(w);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(Help);
            }
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A KeyCode name, or a digit for the number keys.</summary>
    static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s.Length == 1 && char.IsDigit(s[0]) ? "Alpha" + s : s, true);

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "run":
                Engine.Run(Number(w[1]));
                break;
            case "press":
                Engine.Press(Key(w[1]));
                break;
            case "hold":
                Engine.Hold(Key(w[1]), Number(w[2]));
                break;
            case "mouse":
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(w[1]), Number(w[2])));
                break;
            case "click":
                Engine.Click();
                break;
            case "start":
                GameObject menu = GameObject.Find("MenuScene");
                if (menu) menu.GetComponent<MenuScene>().OnClickStart();
                else Console.WriteLine("no Start button in this scene");
                break;
            case "window":
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                break;
            case "status":
                Console.WriteLine(Status());
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    public static string Status()
    {
        GameObject canvas = GameObject.Find("Canvas");
        UI ui = canvas ? canvas.GetComponent<UI>() : null;
        GameObject player = GameObject.Find("Player");
        string texts = ui ? $" | timer \"{ui.Timer.text}\" cash {ui.Cash.text} score {ui.scoreTex.text}" : "";
        string body = player ? $" | player {player.transform.position} health {player.GetComponent<Player>().health}" : "";
        return $"scene {Engine.SceneName}{texts}{body} | enemies {GameObject.FindGameObjectsWithTag("Enemy").Length}" +
            $" hurt triggers {GameObject.FindGameObjectsWithTag("HurtTrigger").Length}";
    }
}
