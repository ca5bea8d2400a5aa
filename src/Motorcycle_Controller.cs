/*
 * Drives the player's bike from the game screen controls and physics. Update reads throttle, brake
 * and lean, handles the launch boost before the race starts, counts flips from the body's
 * rotation, sets engine pitch and the boost effects, and runs the crash sequence. FixedUpdate
 * applies wheel torque, braking drag and lean torque, drains or earns boost, and raycasts for
 * ground contact to track wheelies and air time in GameValues. Boost always passes through the
 * boost property, which clamps it and broadcasts the change. EnableForControl and EnableForAI set
 * up the same bike either for the player or for playback by GhostPlayer, and Respawn undoes a
 * crash.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(BikeRespawner))]
public class Motorcycle_Controller : MonoBehaviour
{
	public enum BikeTrick
	{
		FRONT_FLIP,
		BACK_FLIP
	}

	/// <summary>
	/// Receives boost as a fraction of MAX_BOOST, from 0 to 1.
	/// </summary>
	public static Action<float> BoostValueChanged;
	public static Action<BikeTrick> TrickPerformed;
    public bool isControllable = true;
	public bool usingAccelerometer;
    /// <summary>
    /// The crash sequence in Update acts on crash; crashed records that it has run, so it runs once
    /// until Respawn clears both.
    /// </summary>
    public bool crash;

    public bool crashed;

	public ParticleSystem dirt;

    public float speed = 60f;
    public float reverseSpeed = 30f;
    public float maxSpeed = 100f;
    public float groundedRotationSpeed = 20f;
    public float inAirRotationSpeed = 10f;
    public float wheelieStrength = 15f;
    public float slowDownDrag = 3f;

    public float finishTime = -1f;
    private RaycastHit hit;
    /// <summary>
    /// Recomputed by the raycasts near the end of each FixedUpdate, so the torque code earlier in
    /// the step uses the previous step's contacts.
    /// </summary>
    private bool backWheelOnGround;
    private bool frontWheelOnGround;
	private float wheelieTime;
    /// <summary>
    /// Replaced in Start by the front wheel's SphereCollider radius and used as the base length of
    /// the ground rays.
    /// </summary>
    private float wheelSize = 0.61f;
    private bool inSlowDown;

    private AudioSource audioSource;
    private float pitch;

    /// <summary>
    /// Set while the body's z angle is between 160 and 240 degrees, so it is upside down. It is
    /// cleared when a flip is scored, on a crash and on Respawn.
    /// </summary>
    private bool flip;

    private bool accelerate;
    private bool brake;
    private bool left;
    private bool right;
    private bool leftORright;

	public CameraFollow follow;

	public ParticleSystem boostParticle;

	internal BikeRespawner bikeRespawner;

	private bool isFinished;
	public int faults;
	public AudioSource bikeLandSource;
	public AudioSource boostSource;
	public BoxCollider bodyCollider;
	private bool boostDraining = false;
	private float m_Boost = 0f;
	private float m_StartBoost = 0f;
	private BikeSync bikeSync;
	private bool adjustedDrag = false;
	/// <summary>
	/// The setter clamps to the range 0 to MAX_BOOST. For example, if MAX_BOOST were 100, setting
	/// 130 would store 100 and broadcast 1. Any increase clears boostDraining, so newly earned
	/// boost does not drain until both wheels are grounded again.
	/// </summary>
	private float boost
	{
		get
		{
			return this.m_Boost;
		}
		set
		{
			if (value > this.boost)
			{
				this.boostDraining = false;
			}
			this.m_Boost = value;
			if (this.m_Boost < 0)
			{
				this.m_Boost = 0;
			}
			else if (this.m_Boost > GameValues.MAX_BOOST)
			{
				this.m_Boost = GameValues.MAX_BOOST;
			}
			if (BoostValueChanged != null)
			{
				BoostValueChanged(this.m_Boost / GameValues.MAX_BOOST);
			}
		}
	}

    /// <summary>
    /// Rewinds the ghost only if a GhostPlayer is present and enabled.
    /// </summary>
    public void ResetAI() {
        GhostPlayer gp = this.GetComponent<GhostPlayer>();
        if (gp != null && gp.enabled == true) {
            gp.Reset();
        }
    }

	/// <summary>
	/// Launch charge, clamped from 0 to 100.
	/// </summary>
	private float startBoost
	{
		get
		{
			return this.m_StartBoost;
		}
		set
		{
			this.m_StartBoost = value;
			if (this.m_StartBoost < 0)
			{
				this.m_StartBoost = 0;
			}
			else if (this.m_StartBoost > 100)
			{
				this.m_StartBoost = 100;
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// bikeRespawner may already have been set by EnableForControl or EnableForAI.
		bikeSync = this.GetComponent<BikeSync>();
		if( bikeRespawner == null )
		{
			bikeRespawner = this.GetComponent<BikeRespawner>();
		}

		Input.multiTouchEnabled = true;

        crash = false;
        crashed = false;
		this.isControllable = true;
		follow.target = bikeRespawner.body.transform;

		// The wheels and the body would otherwise collide with each other.
		Physics.IgnoreCollision(bikeRespawner.frontWheel.GetComponent<Collider> (), this.bikeRespawner.body.GetComponent<Collider> ());
		Physics.IgnoreCollision(bikeRespawner.rearWheel.GetComponent<Collider> (), this.bikeRespawner.body.GetComponent<Collider> ());

		this.audioSource = this.bikeRespawner.body.GetComponent<AudioSource>();
		this.audioSource.enabled = AudioManager.Instance.IsSoundOn();
        // Caps wheel spin at speed's value in rad/s, which is 60 by default.
        this.bikeRespawner.rearWheel.GetComponent<Rigidbody>().maxAngularVelocity = speed;
        this.bikeRespawner.frontWheel.GetComponent<Rigidbody>().maxAngularVelocity = speed;
        this.wheelSize = bikeRespawner.frontWheel.GetComponent<SphereCollider>().radius;
		this.bikeRespawner.ragdoll.hips.tag = "Player";
		this.bikeSync.SetMaterials(ShopData.Instance.GetCurrentFrame(), ShopData.Instance.GetCurrentWheel());
		Physics.IgnoreCollision(this.bodyCollider, this.bikeRespawner.frontWheel.GetComponent<SphereCollider>());
		Physics.IgnoreCollision(this.bodyCollider, this.bikeRespawner.rearWheel.GetComponent<SphereCollider>());
	}


    /// <summary>
    /// Stops control, locks the rear wheel and records air time still in progress at the finish.
    /// </summary>
    public void SetFinished()
	{
		this.finishTime = LevelInfo.Instance.GetTimeUsed ();
		this.isControllable = false;
		this.isFinished = true;
		this.bikeRespawner.rearWheel.freezeRotation = true;
		if (GameValues.CurrentAirTime > GameValues.MaxAirTime) {
			GameValues.MaxAirTime = GameValues.CurrentAirTime;
		}
	}

    public bool IsFinished() {
        return this.isFinished;
    }

	public void EnableForControl()
	{
		if( bikeRespawner == null )
		{
			bikeRespawner = this.GetComponent<BikeRespawner>();
		}
		this.bikeRespawner.SpawnExhaust(ShopData.Instance.GetCurrentExhaust());
		this.bikeRespawner.SpawnWheel(ShopData.Instance.GetCurrentWheel());
		this.bikeRespawner.SpawnRagdoll(this.bodyCollider, ShopData.Instance.GetCurrentOutfit(), ShopData.Instance.GetCurrentHelmet(), ShopData.Instance.GetCurrentHead(), ShopData.Instance.GetCurrentArmour());
		this.enabled = true;
		BikeSync sync = this.GetComponent<BikeSync>();
		// Turns gravity on for every body in bodiesToSync and disables BikeSync, leaving this
		// controller to drive the bike.
		for( int i = 0; i < sync.bodiesToSync.Length; ++i )
		{
			sync.bodiesToSync[i].useGravity = true;
		}
		sync.enabled = false;
		if( bikeRespawner == null )
		{
			bikeRespawner = this.GetComponent<BikeRespawner>();
		}
		this.bikeRespawner.SetAsPlayer();
	}

	public void EnableForAI()
	{
		if( bikeRespawner == null )
		{
			bikeRespawner = this.GetComponent<BikeRespawner>();
		}
		this.bikeRespawner.SpawnExhaust(ShopData.Instance.GetRandomExhaust());
		this.bikeRespawner.SpawnWheel(ShopData.Instance.GetRandomWheel());
		this.bikeRespawner.SpawnRagdoll(this.bodyCollider, ShopData.Instance.GetRandomOutfit(), ShopData.Instance.GetRandomHelmet(), ShopData.Instance.GetRandomHead(), ShopData.Instance.GetRandomArmour());
		// The controller is disabled so its Update and FixedUpdate do not run. MyAwake loads the
		// recording before GhostPlayer is enabled to play it.
		this.enabled = false;
		BikeSync sync = this.GetComponent<BikeSync>();
        for (int i = 0; i < sync.bodiesToSync.Length; ++i) {
            sync.bodiesToSync[i].useGravity = true;
        }
        sync.enabled = false;
		GhostPlayer gp = this.GetComponent<GhostPlayer>();
		gp.MyAwake();
		gp.enabled = true;
	}

    void Update()
    {
        if (isControllable) {
						bikeSync.playerNameReveal.UpdatePosition (bikeSync.frontWheel.transform);
						Touch[] touches = Input.touches;
						accelerate = false;
						brake = false;
						left = false;
						right = false;
						leftORright = false;

						if (usingAccelerometer) {
								if( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight )
								{
									if (Input.acceleration.x > 0.07f) {
										left = true;
									} else if (Input.acceleration.x < -0.07f) {
										right = true;
									}
									if (left || right) {
										leftORright = true;
									}
								}
						}
			// Before the start, holding the throttle charges at 200/s and releasing it drains at
			// 2000/s. At the start, a charge strictly between 10 and 90 grants full boost. Holding
			// for 0.3 s gives 60, which grants boost; holding for 0.5 s reaches the clamp of 100,
			// which grants nothing.
			if( LevelInfo.Instance.CanRace() == false )
			{
				if( MenuManager.Instance.gameScreen.IsThrottlePressed() )
				{
					this.startBoost += Time.deltaTime * 200;
				} else
				{
					this.startBoost -= Time.deltaTime * 2000;
				}
			} else
			{
				if( this.startBoost > 10 && this.startBoost < 90f)
				{
					this.boost = GameValues.MAX_BOOST;
				}
				// Zeroed every frame once racing, so the launch check can pass only on the first
				// racing frame.
				this.startBoost = 0;
			}
						accelerate = MenuManager.Instance.gameScreen.IsThrottlePressed() && LevelInfo.Instance.CanRace();
						brake = MenuManager.Instance.gameScreen.IsBrakePressed() && LevelInfo.Instance.CanRace();
						left = MenuManager.Instance.gameScreen.GetLeanValue() < 0;
						right = MenuManager.Instance.gameScreen.GetLeanValue() > 0;
						leftORright = left || right;
						// Euler z is in the range 0 to 360. Entering 161 to 239 arms a flip.
						// Passing above 270 then scores a back flip, and falling below 90 scores a
						// front flip, each adding boost and raising TrickPerformed.
						if (this.bikeRespawner.body.rotation.eulerAngles.z > 160) {
								if (this.bikeRespawner.body.rotation.eulerAngles.z < 240) {
										flip = true;
								}
						}
						if (this.bikeRespawner.body.rotation.eulerAngles.z > 270 && flip) {
								flip = false;
								GameValues.BackFlips++;
								this.boost += GameValues.BACK_FLIP_BOOST;
								if (TrickPerformed != null) {
										TrickPerformed (BikeTrick.BACK_FLIP);
								}
						}
						if (this.bikeRespawner.body.rotation.eulerAngles.z < 90 && flip) {
								flip = false;
								GameValues.FrontFlips++;
								boost += GameValues.FRONT_FLIP_BOOST;
								if (TrickPerformed != null) {
										TrickPerformed (BikeTrick.FRONT_FLIP);
								}
						}

		bikeRespawner.SetLean (MenuManager.Instance.gameScreen.GetLeanValue (), false);
		if (accelerate) {
			// Pitch rises with the square of the rear wheel's spin. At 30 rad/s with speed at 60:
			// 900/60 = 15, times (0.016 × 2) gives 0.48, and adding 1 gives 1.48, clamped to the
			// range 0.5 to 1.8.
			pitch = this.bikeRespawner.rearWheel.angularVelocity.sqrMagnitude / this.speed;
			pitch *= Time.deltaTime * 2;
			pitch = Mathf.Clamp (pitch + 1, 0.5f, 1.8f);
		} else {
			pitch = Mathf.Clamp (pitch - Time.deltaTime * 2, 0.5f, 1.8f);
		}
				// The particles follow boostDraining, and the sound plays only above
				// MinBoostSound.
				if (boostDraining && this.boostParticle.isPlaying == false)
				{
					this.boostParticle.Play();
					if( this.boost > GameValues.MinBoostSound )
					{
						AudioManager.Instance.PlaySoundUsingSource(this.boostSource, AudioManager.Instance.boostUse, false);
					}
				}
				else if (!boostDraining && this.boostParticle.isPlaying == true)
				{
					this.boostParticle.Stop();
				}
	}

	// Runs once per crash. The camera switches to the ragdoll, and a fault counts only while
	// racing and not finished. Control stays off until Respawn.
	if (crash && !this.crashed && !this.bikeSync.finished)
    {
        follow.target = bikeRespawner.ragdoll.cameraFollowPoint.transform;
        bikeRespawner.ragdoll.hips.tag = "Untagged";
        bikeRespawner.Crash();
		this.bodyCollider.enabled = true;
		GameValues.ResetToCheckpoint ();
		flip = false;
		if (LevelInfo.Instance.CanRace () && !IsFinished ()) {
						this.faults++;
		}
		this.isControllable = false;
		crashed = true;
	}
	// Pitch falls at 2 per second every frame, so the throttle branch has to keep raising it.
	pitch = Mathf.Clamp (pitch - Time.deltaTime * 2, 0.5f, 1.8f);
	audioSource.pitch = pitch;
	}

	void FixedUpdate ()
	{
		if (isControllable) {

						float power = 1f;
						// Draining starts when both wheels touch the ground. It then drains at
						// MAX_BOOST/BOOST_DURATION per second, pausing only while just the rear
						// wheel is down. Extra power applies only with both wheels grounded.
						// Time.deltaTime equals the fixed step inside FixedUpdate.
						if (this.boost > 0) {
								if (this.backWheelOnGround && this.frontWheelOnGround) {
										this.boostDraining = true;
								}
								if (boostDraining) {
										if (this.frontWheelOnGround || !this.backWheelOnGround) {
												boost -= Time.deltaTime * (GameValues.MAX_BOOST / GameValues.BOOST_DURATION);
										}
								}
								if (this.backWheelOnGround && this.frontWheelOnGround) {
										power = GameValues.BOOST_POWER;
								}
						} else {
								boostDraining = false;
								boost = 0;
						}
						if (accelerate) {
								bikeRespawner.rearWheel.freezeRotation = false;
								// Negative z spin drives forward. Torque is added only below
								// maxSpeed.
								if (Mathf.Abs (bikeRespawner.rearWheel.angularVelocity.z) < maxSpeed) {
										bikeRespawner.rearWheel.AddTorque (new Vector3 (0, 0, -speed * Time.deltaTime * power), ForceMode.Impulse);
								}
				if( this.backWheelOnGround )
				{
					if( dirt.isPlaying == false )
					{
						dirt.Play ();
					}
					dirt.transform.position = bikeRespawner.rearWheel.position;
					
				} else
				{
					dirt.Stop ();
				}
						} else {
				dirt.Stop ();
			}
						// While the rear wheel is slow or rolling backward (z above -10), braking
						// pushes it backward. At a faster forward spin, a huge angular drag locks
						// both wheels.
						if (brake) {
								if (bikeRespawner.rearWheel.angularVelocity.z > -10) {
										bikeRespawner.rearWheel.angularDrag = 0;
										bikeRespawner.frontWheel.angularDrag = 0;
										bikeRespawner.rearWheel.AddTorque (new Vector3 (0, 0, reverseSpeed * Time.deltaTime), ForceMode.Impulse);
								} else {
										bikeRespawner.rearWheel.angularDrag = 5e+07f;
										bikeRespawner.frontWheel.angularDrag = 5e+07f;
								}
						} else {
								bikeRespawner.rearWheel.angularDrag = 0;
								bikeRespawner.frontWheel.angularDrag = 0;
								bikeRespawner.rearWheel.freezeRotation = false;
						}
						// Lean magnitude scales every torque. On the ground, leaning left also
						// pushes up at a point below the front wheel, scaled by tilt, speed
						// squared and lean. In the air, torque doubles while the body spins the
						// opposite way, so reversing is quicker.
						float lean = Mathf.Abs (MenuManager.Instance.gameScreen.GetLeanValue ());
						if (left) {
								if (backWheelOnGround || frontWheelOnGround) {
										bikeRespawner.body.AddTorque (new Vector3 (0, 0, this.groundedRotationSpeed * 100 * Time.deltaTime * lean));
										bikeRespawner.body.AddForceAtPosition (this.bikeRespawner.body.transform.up * Mathf.Abs (Input.acceleration.x) * this.wheelieStrength * this.bikeRespawner.body.velocity.sqrMagnitude / 100 * lean,
											new Vector3 (this.bikeRespawner.frontWheel.position.x, this.bikeRespawner.frontWheel.position.y - 0.5f, this.bikeRespawner.body.transform.position.z));
								} else {
										if (bikeRespawner.body.angularVelocity.z < 0) {
												bikeRespawner.body.AddTorque (new Vector3 (0, 0, this.inAirRotationSpeed * 100 * Time.deltaTime * lean * 2));
										} else {
												bikeRespawner.body.AddTorque (new Vector3 (0, 0, this.inAirRotationSpeed * 100 * Time.deltaTime * lean));
										}
								}
						} else if (right) {
								// With only the rear wheel down, this adds to the grounded torque
								// below for a total of 2.2 times.
								if (backWheelOnGround && !frontWheelOnGround) {
										bikeRespawner.body.AddTorque (new Vector3 (0, 0, -this.groundedRotationSpeed * 100 * Time.deltaTime * lean * 1.2f));
								}
								if (backWheelOnGround || frontWheelOnGround) {
										bikeRespawner.body.AddTorque (new Vector3 (0, 0, -this.groundedRotationSpeed * 100 * Time.deltaTime * lean));
								} else {
										if (bikeRespawner.body.angularVelocity.z > 0) {
												bikeRespawner.body.AddTorque (new Vector3 (0, 0, -this.inAirRotationSpeed * 100 * Time.deltaTime * lean * 2));
										} else {
												bikeRespawner.body.AddTorque (new Vector3 (0, 0, -this.inAirRotationSpeed * 100 * Time.deltaTime * lean));
										}
								}
						}
			
			// Captured before the raycasts so that a landing in this step can be detected and the
			// landing sound played.
			bool inAir = false;
						if( frontWheelOnGround == false && backWheelOnGround == false )
						{
								inAir = true;
						}
						frontWheelOnGround = false;
						backWheelOnGround = false;

						Debug.DrawRay (bikeRespawner.frontWheel.position, - bikeRespawner.body.transform.up * 0.5f, Color.green);
						// The rays point down relative to the body, reach the wheel radius plus
						// 0.05 (front) or 0.1 (rear), and count only colliders tagged Ground
						// within GroundMask.
						if (Physics.Raycast (bikeRespawner.frontWheel.position, - bikeRespawner.body.transform.up, out hit, wheelSize + 0.05f, GameLayers.GroundMask ) ) {
				if (hit.collider.tag == "Ground") {
										frontWheelOnGround = true;
								}
						}


		Debug.DrawRay(bikeRespawner.rearWheel.position, - bikeRespawner.body.transform.up * 0.5f, Color.green);
						if (Physics.Raycast (bikeRespawner.rearWheel.position, - bikeRespawner.body.transform.up, out hit, wheelSize + 0.1f, GameLayers.GroundMask) ) {
				if (hit.collider.tag == "Ground") {
										backWheelOnGround = true;
								}
						}
						// Boost is earned only after 0.2 s of continuous rear-only contact. Any
						// other contact resets the timer.
						if (backWheelOnGround && !frontWheelOnGround) {
								this.wheelieTime += Time.fixedDeltaTime;
								GameValues.WheelieTime += Time.fixedDeltaTime;
								if (wheelieTime > 0.2) {
										this.boost += GameValues.WHEELIE_BOOST_PER_SECOND * Time.deltaTime;
								}
						} else {
								this.wheelieTime = 0;
						}

						if (inAir) {
								if (backWheelOnGround || frontWheelOnGround) {
										AudioManager.Instance.PlaySoundUsingSource(this.bikeLandSource, AudioManager.Instance.bikeLand, false);
								}
						}
						inSlowDown = false;
						// Air time accumulates while both wheels are off the ground. On touchdown
						// the run is compared with the maximum and then cleared.
						if (backWheelOnGround == false && frontWheelOnGround == false) {
								GameValues.AirTime += Time.deltaTime;
								GameValues.CurrentAirTime += Time.deltaTime;
						} else {
								if (GameValues.CurrentAirTime > GameValues.MaxAirTime) {
										GameValues.MaxAirTime = GameValues.CurrentAirTime;
								}
								GameValues.CurrentAirTime = 0;
						}

						if (inSlowDown && !adjustedDrag) {
								adjustedDrag = true;
				foreach(KeyValuePair<Rigidbody, float> pair in bikeRespawner.startDrag )
				{
					pair.Key.drag = slowDownDrag;
				}
			} else if (!inSlowDown && adjustedDrag) {
								adjustedDrag = false;
				foreach(KeyValuePair<Rigidbody, float> pair in bikeRespawner.startDrag )
				{
					pair.Key.drag = pair.Value;
				}
			}
		} else {
			dirt.Stop();
		}

		// The camera follows the body's speed, or the ragdoll's speed after a crash.
		if (isControllable) {
						follow.targetSpeed = bikeRespawner.body.velocity.magnitude;
				} else {
						follow.targetSpeed = bikeRespawner.ragdoll.cameraFollowPoint.velocity.magnitude;
				}
	}

	public void Respawn()
	{
		// Acts only after a crash has run and before the finish. It restores control, the camera
		// target and the hips tag.
		if (this.crashed && !this.IsFinished()) {
			GameValues.CurrentAirTime = 0;
			flip = false;
			this.bikeRespawner.Respawn(false, false);
			this.adjustedDrag = false;
			crash = false;
			crashed = false;
			isControllable = true;
			follow.target = this.bikeRespawner.body.transform;
			follow.SnapToPosition();
			this.bikeRespawner.ragdoll.hips.tag = "Player";
		}
	}

	public bool IsBoosting()
	{
		return this.boostDraining;
	}
}
