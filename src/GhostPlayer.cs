/*
 * Replays a recorded run stored as JSON text in a Resources asset. LoadData turns each recorded
 * frame into a Frame holding lean, boost and crash flags and an XY position for every named
 * component, with all numbers stored as integers in thousandths. FixedUpdate steps through the
 * frames at the recorded frame rate, blends the current frame with the next one, and moves each
 * rigidbody by setting its velocity toward the blended point. When the crash flag changes it calls
 * BikeRespawner.Crash or Respawn, and the boost flag starts or stops the boost particles and
 * sound. MyAwake must run first because it fills frames, which Reset and FixedUpdate index into.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SimpleJSON;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;

public class GhostPlayer : MonoBehaviour
{

    /// <summary>
    /// Each name is the key read from every recorded frame and then used to look up
    /// Frame.components, so the names must match the keys in the data.
    /// </summary>
    public List<BikeComponent> components; 
    [System.Serializable]

    public class BikeComponent
    {
        public string name;
        public Rigidbody component;
    }

    private class FrameComponent
    {
        public Vector3 position;
    }

    private class Frame
    {
        public float lean;
        public bool boostDraining;
        public Dictionary<string, FrameComponent> components;
        public bool crashed;
    }
    
    /// <summary>
    /// Filled in file order by LoadData, so the list index is the recorded frame number.
    /// </summary>
    private List<Frame> frames;
    private float frameRate = 10f;
    /// <summary>
    /// Index of the frame being played. Playback starts at 1, and Reset returns it to 1.
    /// </summary>
    private int frame = 1;

	public BodyTrigger bodyTrigger;

	public ParticleSystem boostParticle;

	public Rigidbody[] ragDollParts;

    public AudioSource boostSource;

	/// <summary>
	/// Seconds spent in the current frame. One frame duration is subtracted each time the index
	/// advances.
	/// </summary>
	private float time;

	/// <summary>
	/// Crash flag of the last applied frame, compared with each new frame so that only changes
	/// trigger a crash or a respawn.
	/// </summary>
	private bool crashed;

    /// <summary>
    /// Rewinds to frame 1 and places each component at that frame's XY, keeping its current Z and
    /// zeroing its velocity, then respawns the bike. It needs frames, so MyAwake must have run.
    /// </summary>
    public void Reset() {
        this.time = 0;
        this.frame = 1;
        this.crashed = false;
        Frame f = frames[frame];   
        for( int i = 0; i < components.Count; ++i )
        {
            string name = components[i].name;
            FrameComponent frameComponent = f.components[ name ];
            Vector3 fPos = frameComponent.position;
            components[i].component.transform.position = new Vector3(fPos.x, fPos.y, components[i].component.transform.position.z);
            components[i].component.velocity = Vector3.zero;
        }
		bikeRespawner.Respawn (true, false);
    }

    private void Awake()
	{
		AudioSource[] sources = GetComponentsInChildren<AudioSource>();
		AudioManager.Instance.AddSources (sources);
	}

	/// <summary>
	/// Loads the ghost named by the first ghostPrefabs entry from "Ghosts/". It removes the
	/// BodyTrigger component and sets a sleep threshold of 0 so that Unity never puts the
	/// rigidbodies to sleep.
	/// </summary>
	public void MyAwake()
	{
		boostParticle.Stop ();
        frames = new List<Frame>();
        var ghostAsset = (TextAsset)Resources.Load("Ghosts/" + GameValues.levelDetails.ghostPrefabs[0], typeof(TextAsset));
        LoadData(ghostAsset.text);
		Destroy (this.bodyTrigger);
		ragDollParts = this.gameObject.GetComponentsInChildren<Rigidbody>();
		for (int i=0; i<ragDollParts.Length; i++)
		{
			ragDollParts[i].sleepThreshold = 0f;
		}
		GameValues.ghostFinished = false;
    }

	public BikeRespawner bikeRespawner;

    private void LoadData(string textString)
    {
        JSONNode jsonNode = JSON.Parse(textString);
        frameRate = float.Parse(jsonNode["ghost"]["frameRate"]);

        int frameCount = jsonNode["ghost"]["f"].Count;

        for (int i = 0; i < frameCount; ++i)
        {
            Frame frame = new Frame();
            // Values are stored in thousandths, so "l": 1250 becomes a lean of 1.25. Text that is
            // not an integer makes int.Parse throw and stops the load.
            float lean = int.Parse(jsonNode["ghost"]["f"][i]["l"]) / 1000f;
            frame.boostDraining = bool.Parse(jsonNode["ghost"]["f"][i]["b"]);
            frame.crashed = bool.Parse(jsonNode["ghost"]["f"][i]["c"]);
            frame.lean = lean;
            frame.components = new Dictionary<string, FrameComponent>();
            for (int j = 0; j < this.components.Count; ++j)
            {
                FrameComponent frameComponent = new FrameComponent();
                string name = this.components[j].name;
                // Only x and y are recorded. Z is stored as 0 here, and the playback code keeps
                // each body's live Z instead.
                float x = int.Parse(jsonNode["ghost"]["f"][i][name]["x"]) / 1000f;
                float y = int.Parse(jsonNode["ghost"]["f"][i][name]["y"]) / 1000f;
                frameComponent.position = new Vector3(x, y, 0);
                // Adding to the dictionary throws if two entries in components share a name.
                frame.components.Add(name, frameComponent);
            }
            frames.Add(frame);
        }
    }

    private void FixedUpdate()
    {
        if (LevelInfo.Instance.CanRace())
        {
            float frameDuration = 1f / frameRate;
            time += Time.fixedDeltaTime;
            // The index advances at most one frame per physics step, and the leftover time carries
            // over. With a fixedDeltaTime of 0.02 and a frameRate of 10 (a 0.1 s frame), the index
            // advances every five steps.
            if (time >= frameDuration)
            {
                time -= frameDuration;
                frame += 1;
                // Past the last frame the ghost flags itself as finished and disables itself. The
                // check below then fails, so nothing more is applied.
                if (frame > frames.Count - 1)
                {
                    GameValues.ghostFinished = true;
                    this.enabled = false;
                }
            }

            if (frame < frames.Count)
            {
                // Fraction of the way to the next frame: 0.05 s into a 0.1 s frame gives 0.5,
                // which is halfway.
                float mixAmount = time / frameDuration;

                Frame f = frames[frame];
                Frame f2 = f;
                // The final frame has no successor, so it blends with itself.
                if (frame + 1 < frames.Count)
                {
                    f2 = frames[frame + 1];
                }

                if (f.boostDraining && boostParticle.isPlaying == false)
                {
                    boostParticle.Play();
                    AudioManager.Instance.PlaySoundUsingSource(this.boostSource, AudioManager.Instance.boostUse, false);
                }
                else if (!f.boostDraining && boostParticle.isPlaying == true)
                {
                    boostParticle.Stop();
                }

                bool crash = f.crashed;
                if (crash != crashed)
                {
                    if (crash)
                    {
						bikeRespawner.Crash();
                    }
                    else
                    {
						// On recovery from a crash, each body is snapped to this frame's XY
						// through Rigidbody.position before the respawn.
						for( int i = 0; i < components.Count; ++i )
						{
							string name = components[i].name;
							FrameComponent frameComponent = f.components[ name ];
							components[i].component.position = new Vector3(frameComponent.position.x, frameComponent.position.y, components[i].component.position.z);
						}
						bikeRespawner.Respawn (true, false);
                    }
                }
                else
                {
					// Sets velocity instead of moving the body, so each body covers the gap in one
					// recorded frame. A gap of 0.2 units at a frameRate of 10 gives 2 units/s. Z
					// is zeroed so the bodies never drift in depth.
					bikeRespawner.SetLean(f.lean, false);
                    for (int i = 0; i < components.Count; ++i)
                    {
                        string name = components[i].name;
                        FrameComponent smoothFrameComponent = f.components[name];
                        FrameComponent frameComponent = f2.components[name];
                        Vector3 pos = Vector3.Lerp(smoothFrameComponent.position, frameComponent.position, mixAmount);

                        Vector3 vDiff = pos - components[i].component.transform.position;
                        vDiff.z = 0;
                        components[i].component.velocity = vDiff * frameRate;
                    }
                }
                
                this.crashed = crash;
            }
        }
    }
}
