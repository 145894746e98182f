// The host's part of a Unity player for the game: builds the scene from the real scripts, runs frames
// and turns typed commands into mouse and button input.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class Game
{
    // 1/64 s adds up exactly in floats, so timers of whole and half seconds hit their frame.
    public const float Step = 1f / 64;

    public const string Commands = "commands: mouse X Y, click, wait S, play, replay, exit, twitter";

    public GGAAMMEEMANAGER manager;

    public Camera cam;

    // Builds the scene, as a Unity scene would hold it, and runs its first frame.
    public Game()
    {
        PlayerLoop.NewScene();
        var camera = new GameObject("Camera");
        cam = camera.AddComponent<Camera>();
        Camera.main = cam;
        var shake = camera.AddComponent<camshake>();
        var flash = new GameObject("Flash").AddComponent<Animator>();
        var menu = new GameObject("Menu").AddComponent<Animator>();
        var kvaks = new[] { new GameObject("kvak1"), new GameObject("kvak2") };
        var click = new GameObject("click");

        var cursorMove = new GameObject("Cursor").AddComponent<CursorMove>();
        var cursor = cursorMove.transform;
        cursorMove.cursor = cursor;
        cursorMove.cam = cam;
        cursorMove.anim = cursorMove.gameObject.AddComponent<Animator>();
        cursorMove.clickS = click;
        for (var i = 0; i < 4; i++)
        {
            var icon = new GameObject("icon" + i);
            icon.transform.parent = cursor;
            icon.SetActive(i == 0);
        }

        Transform[] Points(float x)
        {
            return new[] { -3f, -1f, 1f, 3f }.Select(y => new GameObject("point") { transform = { position = new Vector3(x, y, 0) } }.transform).ToArray();
        }

        GameObject[] Ducks(string side, float speed, float killBound)
        {
            return Enumerable.Range(0, 4).Select(type =>
            {
                var duck = new GameObject("duck" + side + type);
                duck.SetActive(false);
                var move = duck.AddComponent<MoveDUck>();
                move.anim = duck.AddComponent<Animator>();
                move.anim.eventClip = "kill";
                move.anim.eventMethod = "AfterClikAnim";
                move.anim.clipLength = 0.5f;
                move.cam = cam;
                move.type = type;
                move.eff = flash;
                move.speed = speed;
                move.killBound = killBound;
                move.shake = shake;
                move.kvaks = kvaks;
                return duck;
            }).ToArray();
        }

        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.spawnPoints = Points(-6);
        spawner.DUCKS = Ducks("L", 2, 35);
        spawner.spawnPoints2 = Points(6);
        spawner.DUCKS2 = Ducks("R", -2, -35);

        manager = new GameObject("Manager").AddComponent<GGAAMMEEMANAGER>();
        manager.SPAW = spawner;
        manager.cursor = cursor;
        manager.effe = flash;
        manager.scoreT = new GameObject("Score").AddComponent<TextMeshProUGUI>();
        manager.scoreT.text = "0";
        manager.livesT = new GameObject("Lives").AddComponent<TextMeshProUGUI>();
        manager.livesT.text = "50";
        manager.menuAnim = menu;
        manager.click = click;
        manager.kvaks = kvaks;
        PlayerLoop.Frame(Step);
    }

    public IEnumerable<MoveDUck> Ducks()
    {
        return PlayerLoop.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<MoveDUck>()).Where(d => d != null);
    }

    // Runs one typed command and answers with the status line, or the list of commands.
    public string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "mouse":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    break;
                case "click":
                    // Hit test: the nearest duck within half a world unit of the pointer.
                    var at = cam.ScreenToWorldPoint(Input.mousePosition);
                    float Far(MoveDUck d) => Math.Max(Math.Abs(d.transform.position.x - at.x), Math.Abs(d.transform.position.y - at.y));
                    Ducks().Where(d => Far(d) < 0.5f).OrderBy(Far).FirstOrDefault()?.Clicked();
                    Input.buttonDown = true;
                    break;
                case "wait":
                    // The last frame runs below, as after every command.
                    for (var n = (int)Math.Round(float.Parse(words[1]) / Step); n > 1; n--)
                    {
                        PlayerLoop.Frame(Step);
                    }

                    break;
                case "play":
                    manager.PlayBUTTON();
                    break;
                case "replay":
                    manager.ReplayButton();
                    break;
                case "exit":
                    manager.ExitButton();
                    break;
                case "twitter":
                    manager.Twitter();
                    break;
                default:
                    return Commands;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Commands;
        }

        PlayerLoop.Frame(Step);
        return Status();
    }

    // What a player sees and hears: the texts, the cursor's kind, the menu, each duck's kind and screen
    // position, then the triggers, sounds and addresses since the last line.
    public string Status()
    {
        var target = Enumerable.Range(0, 4).First(i => manager.cursor.GetChild(i).gameObject.activeSelf);
        var ducks = Ducks().Select(d =>
        {
            var p = cam.WorldToScreenPoint(d.transform.position);
            return $"{d.type}@{p.x:0},{p.y:0}";
        });
        var seen = PlayerLoop.log.Where(e => !e.StartsWith("+duck")).ToList();
        PlayerLoop.log.Clear();
        return $"score {manager.scoreT.text} lives {manager.livesT.text} target {target} menu {manager.menuAnim.lastTrigger} | ducks {string.Join(" ", ducks)} | {string.Join(" ", seen)}";
    }
}

public static class Program
{
    public static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Status());
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(game.Do(line));
        }
    }
}
