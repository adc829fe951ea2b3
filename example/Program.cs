// The host's part, which Unity plays in the game: builds the scene, calls Awake and
// OnDrawGizmos, then runs one frame of 1/60 s per line of standard input, the keys on the line
// (Space, DownArrow) being down in that frame.
using System;
using System.Linq;
using UnityEngine;

GameObject beatPrefab = new GameObject();
beatPrefab.AddComponent<Collider>();
beatPrefab.AddComponent<Obstacle>();
GameObject.scene.Remove(beatPrefab);

SongPlayer player = new GameObject().AddComponent<SongPlayer>();
player.beatPrefab = beatPrefab;
Ninja ninja = new GameObject().AddComponent<Ninja>();
ninja.transform.position = new Vector3(0, 1.5f, 0);

player.Awake();
ninja.OnDrawGizmos();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ');
    Input.keysDown = Enum.GetValues<KeyCode>().Where(k => words.Contains(k.ToString())).ToHashSet();
    Time.deltaTime = 1f / 60;
    player.Update();
    ninja.Update();
}

Console.WriteLine($"step {player.song.current}, ninja at {ninja.transform.position}, {GameObject.FindObjectsOfType<Obstacle>().Length} obstacles left");
