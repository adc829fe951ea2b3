using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the stand-in's scene, keys and time are static.
public class GameTests
{
    readonly SongPlayer player;
    readonly Ninja ninja;
    readonly Obstacle[] obstacles;

    // The scene as the example builds it, after SongPlayer.Awake.
    public GameTests()
    {
        GameObject.scene.Clear();
        GameObject beatPrefab = new GameObject();
        beatPrefab.AddComponent<Collider>();
        beatPrefab.AddComponent<Obstacle>();
        GameObject.scene.Remove(beatPrefab);

        player = new GameObject().AddComponent<SongPlayer>();
        player.beatPrefab = beatPrefab;
        ninja = new GameObject().AddComponent<Ninja>();
        ninja.transform.position = new Vector3(0, 1.5f, 0);
        player.Awake();
        obstacles = GameObject.FindObjectsOfType<Obstacle>();
    }

    // The obstacles within measure m, in chart order, as step and lane (+ upper, - lower).
    string Measure(int m) => string.Join(" ", obstacles
        .Select(o => o.transform.position)
        .Where(p => p.x >= m * 4 && p.x < m * 4 + 4)
        .Select(p => (int)(p.x * 4) + (p.y > 0 ? "+" : "-")));

    [Fact]
    public void SongChartsItsSections()
    {
        Assert.Equal(657, player.song.length);
        Assert.Equal(121, player.song.events.Count);
        Assert.Equal("0+ 12+", Measure(0));
        Assert.Equal("126-", Measure(7));
        // Build from step 127, beside the intro.
        Assert.Equal("128+ 140+ 128+ 132-", Measure(8));
        Assert.Equal("254- 248+ 252-", Measure(15));
        // Bridge from step 255 to 383, in place of the intro.
        Assert.Equal("256+ 260- 263+ 266- 267+", Measure(16));
        Assert.Equal("376+ 380- 371- 374+ 379- 382+", Measure(23));
        Assert.Equal("384+ 388-", Measure(24));
        // Intro again once the build ends at step 511.
        Assert.Equal("512+ 524+", Measure(32));
    }

    [Fact]
    public void AwakePlacesAnObstaclePerEventAndTheGrid()
    {
        Assert.Equal(121, obstacles.Length);
        for (int i = 0; i < obstacles.Length; i++)
        {
            Transform t = obstacles[i].transform;
            Assert.Same(player.transform, t.parent);
            Assert.Equal(0.25f * player.song.events[i].beat, t.position.x, 3);
            Assert.Equal(1.5f, Math.Abs(t.position.y), 3);
        }
        Assert.Equal(121 + 168, player.transform.childCount);
    }

    [Fact]
    public void UpdateAdvancesTheStepsOfTheFrameAndScrolls()
    {
        Time.deltaTime = 1f;
        player.Update();

        Assert.Equal(11, player.song.current);
        Assert.Equal(-11.3333f * 0.25f, player.transform.position.x, 3);
    }

    [Fact]
    public void DownArrowChangesLaneAndSpaceSlashesTheNearestWithinRange()
    {
        Input.keysDown = new() { KeyCode.DownArrow };
        ninja.Update();
        Assert.Equal(-1.5f, ninja.transform.position.y);
        Assert.All(obstacles, o => Assert.True(o));

        // Lower lane: the first obstacle is at step 30, 7 units to its near face.
        Input.keysDown = new() { KeyCode.Space };
        ninja.Update();
        Assert.Equal(121, GameObject.FindObjectsOfType<Obstacle>().Length);
        ninja.transform.position = new Vector3(3.4f, -1.5f, 0);
        ninja.Update();
        Assert.False(obstacles[2]);
        Assert.Equal(-1.5f, ninja.transform.position.y);

        // Upper lane: steps 0 and 12 both in range; only the nearest goes.
        ninja.transform.position = new Vector3(0, 1.5f, 0);
        ninja.Update();
        Assert.False(obstacles[0]);
        Assert.True(obstacles[1]);
        Assert.Equal(119, GameObject.FindObjectsOfType<Obstacle>().Length);
    }

    [Fact]
    public void GizmosDrawTheFourBandsOfTheSlashRange()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        ninja.OnDrawGizmos();
        Console.SetOut(console);

        Assert.Equal(new[] {
            "red (0.00, 1.50, 0.00) (0.20, 1.50, 0.00)",
            "yellow (0.20, 1.50, 0.00) (0.70, 1.50, 0.00)",
            "green (0.70, 1.50, 0.00) (1.70, 1.50, 0.00)",
            "blue (1.70, 1.50, 0.00) (3.70, 1.50, 0.00)",
        }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
