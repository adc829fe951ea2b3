/*
 * Builds a fixed chart of lane markers from song times and steps through it in sixteenth-note
 * ticks. The Song constructor turns section boundaries in seconds into ticks. It then walks the
 * song one 16-tick measure at a time and adds BeatEventProto entries whose pattern depends on
 * which sections are active. Play spawns every marker once, and Beat is then called once per tick
 * to advance current and trigger events.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeatEvent
{
    public int beat;

    public BeatEvent(int beat = 0)
    {
        this.beat = beat;
    }

    public virtual void OnSongStart() { }
    public virtual void OnSongBeat() { }
    public virtual void OnActivate() { }
}

public class BeatEventProto : BeatEvent
{
    Transform t;
    bool swap;
    float size = 1f;
    float speed = 0.3f;

    public BeatEventProto(int beat, bool swap)
        : base(beat)
    {
        this.swap = swap;
    }

    public override void OnSongStart()
    {
        Debug.Log("GOGOGO");
        // Requires SongPlayer.instance to be set first, so Play must run after SongPlayer.Awake
        // assigns it.
        t = GameObject.Instantiate(SongPlayer.instance.beatPrefab, Vector3.zero, Quaternion.identity).transform;
        speed = SongPlayer.instance.qbitLength;
        // A marker at tick 12 with qbitLength 0.25 lands at x = 3, in line with the grid
        // SongPlayer draws; swap true puts it in the upper lane at y = 1.5.
        t.position = Vector3.right * speed * beat + Vector3.up * (swap ? 1.5f : -1.5f);
        // Parenting to the player makes the marker scroll along with it.
        t.parent = SongPlayer.instance.gameObject.transform;
    }

    public override void OnSongBeat()
    {
    }
}

public class Song
{
    public int length;
    public int current;
    public float bpm = 170f;

    public List<BeatEvent> events = new List<BeatEvent>();

    public Song()
    {
        bool intro = true;
        bool build = false;
        bool bridge = false;


        // At 170 bpm, 58 seconds becomes 657 ticks, so the loop below visits measures 0 to 41.
        length = TimeToBeat(58f);


        int buildS = 0;
        int bridgeS = 0;
        int introS = 0;
        for (int i = 0; i * 16 < length; i++)
        {
            int beat = i * 16;

            // The boundaries fall at ticks 127, 255, 383 and 511. So intro covers measures 0-15
            // and 32-41, build covers 8-31 and bridge covers 16-23. Sections can overlap, and each
            // active one adds its own events to the same measure.
            intro = beat < TimeToBeat(22.58f) || beat >= TimeToBeat(45.17f);
            build = beat >= TimeToBeat(11.29f) && beat < TimeToBeat(45.17f);
            bridge = beat >= TimeToBeat(22.58f) && beat < TimeToBeat(33.88f);

            if (intro)
            {
                if (introS == 0)
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 0), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 12), true));
                }else
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 14), false));
                }
                // Each pattern counter moves on only in measures where its section is active, so
                // the patterns alternate within that section.
                introS = (introS + 1) % 2;
            }

            if (build)
            {
                if (buildS == 0)
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 0), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 4), false));
                }
                else if (buildS == 1)
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 4), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 8), false));
                }
                else if (buildS == 2)
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 0), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 8), false));
                    events.Add(new BeatEventProto(BeatCalc(i, 12), true));
                }
                else
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 8), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 12), false));
                }
                buildS = (buildS + 1) % 4;
            }

            if (bridge)
            {
                if (bridgeS == 0)
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 7), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 10), false));
                    events.Add(new BeatEventProto(BeatCalc(i, 11), true));
                }
                else
                {
                    events.Add(new BeatEventProto(BeatCalc(i, 3), false));
                    events.Add(new BeatEventProto(BeatCalc(i, 6), true));
                    events.Add(new BeatEventProto(BeatCalc(i, 11), false));
                    events.Add(new BeatEventProto(BeatCalc(i, 14), true));
                }
                bridgeS = (bridgeS + 1) % 2;
            }

        }

    }

    public int TimeToBeat(float time)
    {
        // bpm / 60 beats per second times 4 sixteenths per beat gives bpm / 15 ticks per second.
        float beat = time * bpm / 15f;

        return Mathf.FloorToInt(beat);
    }

    int BeatCalc(int mesure, int beat)
    {
        // Measure 2 with offset 12 gives tick 44.
        return mesure * 16 + beat;
    }


    public void Play()
    {
        foreach (BeatEvent e in events)
            e.OnSongStart();
    }

    public void Beat()
    {
        // current is raised before the comparison, so the first call matches events at tick 1.
        current++;

        foreach (BeatEvent e in events)
        {
            // OnSongBeat runs for every event on every tick, whatever tick the event belongs to.
            e.OnSongBeat();

            if (e.beat == current)
                e.OnActivate();
        }
    }
}
