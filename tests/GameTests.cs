/*
 * Checks the game's scripts by driving a Game through the same text commands the console host
 * uses, then reading its status line, the scene and the manager's statics brought in by the static
 * import. Each test builds its own Game, whose PlayerLoop.NewScene clears objects, log, coroutines
 * and timers, but those statics outlive a test, so tests overwrite the ones they check. Every Do
 * call ends with one frame of 1/64 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GGAAMMEEMANAGER;

// One class: the scripts keep the run in static fields, so these tests never run side by side.
public class GameTests
{
    /// <summary>
    /// Aims through the camera's own world-to-screen mapping, so the click's hit test finds the
    /// duck at distance zero; returns the status after the click's frame.
    /// </summary>
    private static string Click(Game game, MoveDUck duck)
    {
        var p = game.cam.WorldToScreenPoint(duck.transform.position);
        game.Do($"mouse {p.x} {p.y}");
        return game.Do("click");
    }

    [Fact]
    public void Start()
    {
        // Left over as if from an earlier run; the fresh Game's first frame must set it back to 0.
        score = 7;
        var game = new Game();
        Assert.False(Playing);
        Assert.Equal(0, score);
        Assert.Equal(50, endCountDown);
        Assert.False(Cursor.visible);
        // No menu trigger has fired yet, and a null lastTrigger interpolates as empty, hence the
        // two spaces.
        Assert.StartsWith("score 0 lives 50 target 0 menu  |", game.Status());
    }

    [Fact]
    public void Play()
    {
        var game = new Game();
        // Lives moved off 50 so the status shows that play restores them.
        endCountDown = 3;
        var status = game.Do("play");
        Assert.True(Playing);
        Assert.Matches(@"^score 0 lives 50 target 0 menu Play \|.*\+kvak\d \+click Menu:Play", status);
    }

    [Fact]
    public void Spawning()
    {
        var game = new Game();
        game.Do("wait 1");
        Assert.Empty(game.Ducks());
        game.Do("play");
        game.Do("wait 2");
        // Two seconds is 128 frames; eight ducks by then, four of them from the left points, whose
        // speed is 2.
        Assert.Equal(8, game.manager.SPAW.transform.childCount);
        Assert.Equal(4, game.Ducks().Count(d => d.speed > 0));
        Assert.Equal(1.02f, speedModif, 4);
    }

    [Fact]
    public void SpawnIntervalShrinksWithSpeed()
    {
        var game = new Game();
        game.Do("play");
        speedModif = 1.9f;
        game.Do("wait 3");
        Assert.Equal(14, game.manager.SPAW.transform.childCount);
    }

    [Fact]
    public void TargetKind()
    {
        var game = new Game();
        game.Do("play");
        DuckNow = 3;
        game.manager.cursor.GetChild(0).gameObject.SetActive(false);
        game.manager.cursor.GetChild(3).gameObject.SetActive(true);
        // 5.9 s rounds to 378 frames and 0.2 s to 13 more, so the checks fall either side of the
        // six-second mark, where the target returns to kind 0 with a flash.
        Assert.Contains("target 3", game.Do("wait 5.9"));
        var status = game.Do("wait 0.2");
        Assert.Contains("target 0", status);
        Assert.Contains("Flash:light", status);
        Assert.DoesNotContain("light", game.Do("wait 6"));
    }

    [Theory]
    [InlineData(20, 0)]
    [InlineData(21, 1)]
    [InlineData(500, 3)]
    public void KindsFollowScoreInBandsOf20(int points, int highest)
    {
        var game = new Game();
        game.Do("play");
        // Each pass is one frame and gathers the target kind and every live duck's kind; the
        // highest must match the score band: 20 gives 0, 21 gives 1, 500 gives 3.
        game.manager.duckNowTimerTIME = 0;
        score = points;
        var kinds = new HashSet<int>();
        for (var i = 0; i < 200; i++)
        {
            game.Do("wait 0");
            kinds.Add(DuckNow);
            kinds.UnionWith(game.Ducks().Select(d => d.type));
        }

        Assert.Equal(highest, kinds.Max());
    }

    [Fact]
    public void DucksFlyAndEscape()
    {
        var game = new Game();
        game.Do("play");
        // The target kind is held at 1 with its timer pushed far off, and the two escaping ducks
        // must then cost no life.
        game.manager.duckNowTimerTIME = 100;
        DuckNow = 1;
        game.Do("wait 0.5");
        var left = game.Ducks().Single(d => d.speed > 0).gameObject;
        var right = game.Ducks().Single(d => d.speed < 0).gameObject;
        var (l, r) = (left.transform.position.x, right.transform.position.x);
        game.Do("wait 1");
        Assert.True(left.transform.position.x > l && right.transform.position.x < r);
        game.Do("wait 7");
        Assert.DoesNotContain(left, PlayerLoop.objects);
        Assert.DoesNotContain(right, PlayerLoop.objects);
        Assert.Equal(50, endCountDown);

        DuckNow = 0;
        string status;
        // One frame at a time, stopping on the first frame that loses a life, so its flash and the
        // shaken camera are caught before the 0.2 s shake settles.
        do
        {
            status = game.Do("wait 0");
        }
        while (endCountDown == 50);
        Assert.Contains("Flash:red", status);
        Assert.NotEqual(0f, game.cam.transform.localPosition.x);
        game.Do("wait 0.2");
        Assert.Equal(default(Vector3), game.cam.transform.localPosition);
    }

    [Fact]
    public void AimAndClick()
    {
        var game = new Game();
        game.Do("play");
        game.Do("wait 0.5");
        // At 10/600 world units per pixel about a camera at the origin, (700-400)/60 gives x 5 and
        // (450-300)/60 gives y 2.5.
        game.Do("mouse 700 450");
        Assert.Equal(5f, game.manager.cursor.position.x, 3);
        Assert.Equal(2.5f, game.manager.cursor.position.y, 3);

        var duck = game.Ducks().First();
        Assert.Matches(@"^score 1 .*\+kvak\d duck.*:kill Cursor:click \+click", Click(game, duck));
        game.Do("wait 0.6");
        Assert.DoesNotContain(duck, game.Ducks());

        DuckNow = 1;
        Assert.Contains("Flash:red", Click(game, game.Ducks().First()));
        Assert.Equal(49, endCountDown);

        // At zero lives a click must still kill, yet leave score and lives as they were.
        endCountDown = 0;
        game.Do("wait 0");
        Assert.Contains(":kill", Click(game, game.Ducks().Last()));
        Assert.Equal(1, score);
        Assert.Equal(0, endCountDown);
    }

    [Fact]
    public void CameraShake()
    {
        var game = new Game();
        game.Do("play");
        game.Do("wait 0.5");
        DuckNow = 1;
        Click(game, game.Ducks().First());
        Assert.NotEqual(0f, game.cam.transform.localPosition.x);
        game.Do("wait 0.2");
        Assert.Equal(default(Vector3), game.cam.transform.localPosition);
    }

    [Fact]
    public void GameOver()
    {
        var game = new Game();
        game.Do("play");
        game.Do("wait 1");
        game.manager.cursor.GetChild(0).gameObject.SetActive(false);
        game.manager.cursor.GetChild(1).gameObject.SetActive(true);
        // Zero lives or below end the run.
        endCountDown = -1;
        Assert.Contains("lives -1 target 0 menu End", game.Do("wait 0"));
        Assert.Equal(1f, speedModif);
        var ducks = game.Ducks().Count();
        game.Do("wait 1");
        Assert.Equal(ducks, game.Ducks().Count());
    }

    [Fact]
    public void Replay()
    {
        var game = new Game();
        game.Do("play");
        game.Do("wait 1");
        endCountDown = 0;
        game.Do("wait 0");
        var old = game.Ducks().ToList();
        // The click leaves the duck's quack under the spawner for a second.
        Click(game, old[0]);
        var status = game.Do("replay");
        Assert.StartsWith("score 0 lives 50 target 0 menu Play", status);
        Assert.DoesNotContain("red", status);
        Assert.True(Playing);
        game.Do("wait 0.6");
        Assert.Empty(old.Intersect(game.Ducks()));
    }

    [Fact]
    public void ExitAndTwitter()
    {
        var game = new Game();
        Assert.Contains("twitter.com", game.Do("twitter"));
        Assert.False(Application.quit);
        // Exit still clones a kvak object and the click, and sets Application.quit, which ends
        // Main's read loop.
        Assert.Matches(@"\+kvak\d \+click", game.Do("exit"));
        Assert.True(Application.quit);
    }
}
