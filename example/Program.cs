// The host's part, as the engine would do it: loads the first level, turns typed lines into
// clicks, text, keys and contacts, runs frames and prints what the screen holds.
using System;
using System.Linq;
using System.Threading;
using Jalrinor.Boxing;
using Jalrinor.System.Managers;
using Jalrinor.UI;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Console.WriteLine("Commands: click NAME [N], type NAME TEXT, back, hit BOXER PART, bag NAME, wait SECONDS, quit");
        Application.LoadLevel("BoxingMainMenu");
        EngineLoop.Step();
        Status();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click":
                    Widget(words[1], words.Length > 2 ? int.Parse(words[2]) : 1).SendMessage("OnClick");
                    break;
                case "type":
                    Widget(words[1], 1).GetComponent<UILabel>().text = string.Join(" ", words.Skip(2));
                    break;
                case "back":
                    Input.Press(KeyCode.Escape);
                    break;
                case "hit":
                    // A forearm of the other boxer enters the part's trigger.
                    GameObject part = Part(words[1], "Bip001 " + words[2]);
                    GameObject forearm = Part(words[1] == "Boxer1" ? "Boxer2" : "Boxer1", "Bip001 R Forearm");
                    part.SendMessage("OnTriggerEnter", forearm.GetComponent<Collider>());
                    break;
                case "bag":
                    Widget(words[1], 1).SendMessage("OnCollisionEnter", new Collision());
                    break;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1]));
                    break;
                default:
                    Console.WriteLine("?");
                    break;
            }
            // Two frames: one for the input, one for a level it may load.
            EngineLoop.Step();
            EngineLoop.Step();
            Status();
        }
        // As the engine does when the game ends: the worker's queued saves land, then the
        // preferences are written.
        ManualResetEventSlim done = new ManualResetEventSlim();
        YxThreadHandler.GetInstance().Run<object>(() => { done.Set(); return null; });
        done.Wait();
        BoxingPref.Save();
    }

    // The Nth object of that name; a name the level does not hold is a bare widget.
    static GameObject Widget(string name, int n)
    {
        GameObject found = Resources.FindObjectsOfTypeAll<GameObject>().Where(go => go.name == name).Skip(n - 1).FirstOrDefault();
        if (found == null)
        {
            found = new GameObject(name);
            found.AddComponent<UIEvent>();
        }
        return found;
    }

    static GameObject Part(string boxer, string part)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().First(go => go.name == part && go.transform.root.name == boxer);
    }

    static void Status()
    {
        BoxingUIEpic epic = BoxingUIEpic.GetInstance();
        Player player = BoxingSqlite.GetInstance().GetPlayer();
        Console.WriteLine("[" + Application.loadedLevelName
            + " | screen " + (epic.potentate == null ? "-" : epic.potentate.Name)
            + " | dialog " + (epic.potentate == null || epic.potentate.minister == null ? "-" : epic.potentate.minister.Name)
            + " | bucks " + player.Bucks + " | coins " + player.Coins
            + " | energy " + BoxingPref.GetInstance().energyCurrent + "]");
    }
}
