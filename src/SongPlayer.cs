/*
 * Drives the song in real time. Awake registers the singleton, spawns the chart's markers, and
 * builds a grid of thin cubes at every fourth tick. Update turns elapsed time into whole ticks and
 * scrolls the player left by qbitLength per tick.
 */
using UnityEngine;

public class SongPlayer : MonoBehaviour
{
    public Song song;
    float currentBeat;
    public static SongPlayer instance;

    public GameObject beatPrefab;
    public float qbitLength = 0.25f;

    public void Awake()
    {
        instance = this;

        song = new Song();
        song.Play();

        for (int i = 0; i * 16 < song.length; i++)
        {
            for(int qbit = 0; qbit < 4; qbit++)
            {
                Transform t = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                t.position = Vector3.right * (i *16 + qbit * 4) * qbitLength;
                // The first cube of each measure is taller, marking the downbeat.
                t.localScale = Vector3.up * (qbit == 0 ? 12 : 9) + Vector3.right * 0.05f + Vector3.forward * 4f;
                t.parent = transform;
            }
        }

    }

    public void Update()
    {
        // At 170 bpm and 60 fps this comes to about 0.19 ticks per frame.
        float beatsThisFrame = (song.bpm / 60f) * Time.deltaTime * 4f;
        currentBeat += beatsThisFrame;

        while(currentBeat >= 1f)
        {
            // Leftover fractions carry over to the next frame, and a long frame triggers several
            // Beat calls.
            currentBeat -= 1f;
            song.Beat();
        }

        transform.position += Vector3.left * beatsThisFrame * qbitLength;
    }
}
