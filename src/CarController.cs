/*
 * Drives a four-wheel vehicle through Unity WheelColliders. Start builds one collider object per
 * wheel transform and tunes its suspension and friction. FixedUpdate then reads the input axes,
 * runs the automatic gearbox and derives a smoothed engine RPM from the driven wheels, before
 * feeding torque, brakes and steering back to the colliders. Engine torque is the base torque
 * times the current gear ratio times a value looked up by RPM in the efficiency table. The public
 * geri flag, set from outside, changes the torque blend so it pushes the driven wheels the other
 * way.
 */
using UnityEngine;
using System;

public enum JWheelDrive {Front, Back, All};

public class CarController : MonoBehaviour {

	// wheel values
	public float suspensionDistance = 0.2f;
	public float springs = 1000.0f;
	public float dampers = 2.0f;
	public float wheelRadius = 0.25f;
	public float FrontWheelRadius = 1.5f;
	public float BackWheelRadius = 1.5f;
	public float torque = 100.0f;
	public float brakeTorque = 2000.0f;
	public float wheelWeight = 3.0f;
	public Vector3 shiftCentre = Vector3.zero;
	public float maxSteerAngle = 30.0f;
	
	// gears properties
	public float shiftDownRPM = 1500f;
	public float shiftUpRPM = 2500f;
	public float idleRPM = 500f;
	public float fwdStiffness = 0.1f;
	public float swyStiffness = 0.1f;

	/// <summary>
	/// Index 0 is the reverse ratio and index 1 is first gear; currentGear indexes this array
	/// directly, so ShiftUp stops at the last entry and ShiftDown stops at 0.
	/// </summary>
	public float[] gears = new float[]{-10f, 9.0f, 6.0f, 4.5f, 3.0f, 2.5f};
	public bool automatic = true;
	public float killEngineSoundTimeout = 3f;
	public GameObject checkForActive;
	// ugly engine efficiency table
	private float[] efficiencyTable = new float[] {0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 
													0.85f, 0.9f, 1.0f, 1.0f, 0.95f, 
													0.8f, 0.7f, 0.6f, 0.5f, 0.45f,
													0.4f, 0.36f, 0.33f, 0.3f, 0.2f, 
													0.1f, 0.05f};
	/// <summary>
	/// Each table entry covers 250 RPM, so the 22 entries span 0 to 5500, the cap on motorRPM; for
	/// example, 1800 RPM reads index 7.
	/// </summary>
	private float efficiencyTableStep = 250f;
	public bool geri;
	private Vector3 ilkpozisyon; 
	public int currentGear = 1;

	public Transform wheelFR;
	public Transform wheelFL;
	public Transform wheelBR;
	public Transform wheelBL;
	public Direction direksiyon ;



	private float totaldist = 0.0f;
	private float rpmtodist;

	public bool isTractor;
	public bool brakeButton;



	public float speed;

	private float wantedRPM= 0.0f;
	private float motorRPM = 0.0f;
	private float killEngine;
	private bool brake;
	private float shiftDelay;


	public JWheelDrive wheelDrive = JWheelDrive.Back;
	private AudioSource audioSource;
	private WheelData[] wheels;

	/// <summary>
	/// Pairs a visible wheel transform with the WheelCollider created for it; rotation accumulates
	/// the drawn spin angle, and maxSteer is 0 for the rear wheels so they never steer.
	/// </summary>
	private class WheelData {
		public Transform transform;
		public GameObject go;
		public WheelCollider col;
		public Vector3 startPos;
		public float rotation;
		public float maxSteer;
		public bool motor;
	};
	
	

	
	/// <summary>
	/// Creates a child GameObject at the wheel's world position with a new WheelCollider and zero
	/// motor torque; Start sets suspension and friction afterwards. It throws when a wheel
	/// transform is unassigned, which stops Start before the array is filled.
	/// </summary>
	private WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor) {
		if(wheel == null) {
			throw new System.Exception("wheel not connected to script!");
		}
		WheelData data = new WheelData ();
		GameObject go = new GameObject("WheelCollider");
		go.transform.parent = this.transform;
		go.transform.position = wheel.position;
		// Create wheel collider
		WheelCollider collider = (WheelCollider)(go.AddComponent(typeof(WheelCollider)));
		collider.motorTorque = 0.0f;
		data.transform = wheel;
		data.go = go;
		data.col = collider;
		data.startPos = go.transform.localPosition;
		data.maxSteer = maxSteer;
		data.motor = motor;
		
		return data;


	}


	// Public access functions
	public float CurrentSpeed { get { return rigidbody.velocity.magnitude * 3.6f; }}
	public int  CurrentGear { get {return currentGear;}}
	public float MotorRPM { get { return motorRPM;}}
	public bool MotorRunning { get { return audioSource != null && audioSource.isPlaying;}}
	
	public float TotalDistance { get { return totaldist;}}

	
	// Function to be called on initialisation time
	void Start () {
		// Front wheels go in slots 0 and 1 and rear wheels in 2 and 3, matching the i >= 2 radius
		// test and the rpmtodist index below.
		wheels = new WheelData[4];

		// set up wheel data structures
		bool hasMotorFront = ((wheelDrive == JWheelDrive.Front || wheelDrive==JWheelDrive.All));
		bool hasMotorBack = ((wheelDrive == JWheelDrive.Back || wheelDrive==JWheelDrive.All));
		wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, hasMotorFront);
		wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, hasMotorFront);
		

		wheels[2] = SetWheelParams(wheelBR, 0, hasMotorBack);
		
		wheels[3] = SetWheelParams(wheelBL, 0, hasMotorBack);
		


		// Tractor mode gives front and rear wheels separate radii; the other branch uses a single
		// wheelRadius and also sets the sideways extremumValue.
		if (isTractor) {
			for(int i = 0; i < wheels.Length; i++){
				WheelData wd = wheels[i];
				WheelCollider wc = wd.col;
				// Set initial suspension
				wc.suspensionDistance = suspensionDistance;
				// JointSpring and WheelFrictionCurve are structs, so each is copied out, edited
				// and assigned back; editing the copy alone would change nothing on the collider.
				JointSpring js = wc.suspensionSpring;
				// give it spring 
				js.spring = springs;
				// and damper, so, sproings!
				js.damper = dampers;
				wc.suspensionSpring = js;
				// also set radius, back wheels differ from front wheels
				if(i >= 2){
					wc.radius = BackWheelRadius;
				}
				else {
					wc.radius = FrontWheelRadius;
				}
				
				wc.mass = wheelWeight;
				// Set wheel stiffness
				WheelFrictionCurve fc = wc.forwardFriction;
				fc.asymptoteValue = 5000.0f;
				fc.extremumSlip = 2.0f;
				fc.asymptoteSlip = 20.0f;
				fc.stiffness = fwdStiffness;
				wc.forwardFriction = fc;
				fc = wc.sidewaysFriction;
				fc.asymptoteValue = 7500.0f;
				fc.asymptoteSlip = 2.000f;
				// Makes car corner like on rails - if to stiff/deep - do a barrel roll			
				fc.stiffness = swyStiffness;
				wc.sidewaysFriction = fc;
			}
		}
		else {

			foreach (WheelData wd in wheels) {
				WheelCollider wc = wd.col;
				// Set initial suspension
				wc.suspensionDistance = suspensionDistance;
				JointSpring js = wc.suspensionSpring;
				// give it spring 
				js.spring = springs;
				// and damper, so, sproings!
				js.damper = dampers;
				wc.suspensionSpring = js;
				// also set radius
				wc.radius = wheelRadius;
				
				wc.mass = wheelWeight;
				// Set wheel stiffness
				WheelFrictionCurve fc = wc.forwardFriction;
				fc.asymptoteValue = 5000.0f;
				fc.extremumSlip = 2.0f;
				fc.asymptoteSlip = 20.0f;
				fc.stiffness = fwdStiffness;
				wc.forwardFriction = fc;

				fc = wc.sidewaysFriction;
				fc.asymptoteValue = 7500.0f;
				fc.asymptoteSlip = 2.000f;
				fc.extremumValue = 9000000.0f;
				// Makes car corner like on rails - if to stiff/deep - do a barrel roll			
				fc.stiffness = swyStiffness;
				wc.sidewaysFriction = fc;
			

			}
		}




		// distance that one rpm of a driven wheel covers in a second
		rpmtodist = 2.0f * Mathf.PI * wheels[hasMotorBack ? 2 : 0].col.radius / 60.0f;

		// alter centre of mass if required
		rigidbody.centerOfMass += shiftCentre;
		
		// Get engine-noise source
		audioSource = (AudioSource)GetComponent(typeof(AudioSource));
		if(audioSource == null)
			Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
		
	}
	
	// Function to be called once per frame
	void Update () {
		
	}
	
	public void ShiftUp() {
		// Both shift methods share shiftDelay, so an upshift blocks any further shift for 1 second
		// and a downshift blocks it for 0.1 second.
		float time = Time.timeSinceLevelLoad;
		if(time < shiftDelay)
			return;
		
		if(currentGear < (gears.Length-1)) {
			currentGear ++;
			shiftDelay = time + 1.0f;
		}
	}
	
	public void ShiftDown() {
		float time = Time.timeSinceLevelLoad;
		if(time < shiftDelay)
			return;
		
		if(currentGear > 0) {
			currentGear --;
			shiftDelay = time + 0.1f;				
		}
	}
	
	// work in the Physics side of the code:
	void FixedUpdate () {
		float dt = Time.fixedDeltaTime;
		
		float steer = 0.0f;
		float gas = 0.0f;
		
		// Brake defaults to on, so while checkForActive exists but is inactive the car holds with
		// zero steer and gas.
		brake = true;
		
		// If do not have checkoff, or the checkoff is on
		if(checkForActive == null || checkForActive.active) {
			steer = Input.GetAxis("Horizontal");
			gas = Input.GetAxis("Vertical");
			brake = Input.GetButton("Jump");
		}
		
		if(automatic) {
			// Checked in priority order: pulling back in first drops into reverse, pushing forward
			// in reverse goes to first, throttle above shiftUpRPM upshifts, and RPM below
			// shiftDownRPM downshifts above first gear.
			if(currentGear == 1 && gas < 0) {
				ShiftDown();
			}
			else if(currentGear == 0 && gas > 0) {
				ShiftUp();
			}
			else if(automatic && motorRPM > shiftUpRPM && gas > 0f) {
				ShiftUp();
			}
			else if(automatic && motorRPM < shiftDownRPM && currentGear > 1) {
				ShiftDown();
			}
		}
		
		// reverse gears
		if(automatic && currentGear==0) {
			// The reverse ratio is negative, so the input is flipped to keep wantedRPM positive
			// while pulling back drives the car backwards.
			gas = -gas;
		}
		// Reached in manual mode or while shiftDelay still blocks the drop into reverse: backward
		// input brakes instead and clears the target RPM.
		if(currentGear == 1 && gas < 0) {
			brake = true;
			gas = 0f;
			wantedRPM = 0f;
		}
		
		// Exponential smoothing toward 5500 times the input; at full gas from rest it reads 550
		// after one step and settles at 5500.
		wantedRPM = 5500.0f * gas * 0.1f + wantedRPM*0.9f;
		
		// for each wheel
		float rpm = 0.0f;
		int motorwheels = 0;
		bool grounded = false;
		foreach (WheelData wd in wheels) {
			
			WheelCollider wc = wd.col;
			WheelHit hit;
			
			// calculate RPM including only driving wheels
			if(wd.motor) {
				rpm += wc.rpm;
				motorwheels ++;
			}
			
			// update graphics
			wd.rotation = Mathf.Repeat(wd.rotation + dt*wc.rpm * 360.0f/60.0f,360.0f);
			wd.transform.localRotation = Quaternion.Euler(wd.rotation, wc.steerAngle, 0.0f);
			
			Vector3 pos = wd.transform.localPosition;
			
			if(wc.GetGroundHit(out hit)) {
				// Moves the drawn wheel so its centre sits one collider radius above the contact
				// point along the car's up axis; with no contact it hangs at full suspension
				// travel.
				pos.y -= Vector3.Dot(wd.transform.position - hit.point, transform.up) - wc.radius;
				grounded = grounded || wd.motor;
			}
			else
				pos.y = wd.startPos.y - suspensionDistance;


			wd.transform.localPosition = pos;
			

		}
		if(motorwheels > 1) {
			rpm /= motorwheels;
		}
		
		// Distance comes from driven-wheel RPM, so wheelspin counts as travel and backward
		// rotation subtracts.
		totaldist += rpm * rpmtodist * dt;

		// Engine RPM moves 5% per step toward wheel RPM times the absolute gear ratio; 300 wheel
		// RPM in first gear (9.0) pulls it toward 2700.
		motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
		if(motorRPM > 5500.0f) { 
			motorRPM = 5500.0f;
		}
		
		// At the 5500 cap the index is 22, one past the end, so it is clamped to 21.
		int index = (int)(motorRPM / efficiencyTableStep);
		if(index >= efficiencyTable.Length) {
			index = efficiencyTable.Length-1;
		}
		if(index < 0) {
			index = 0;
		}
		float newTorque = torque * gears[currentGear] * efficiencyTable[index];
		
		foreach (WheelData wd in wheels) {

			WheelCollider wc = wd.col;
			
			// Set every wheel's torque
			if(wd.motor) {
				// Torque is cut once a wheel already spins faster than the target; otherwise it
				// moves 10% of the way toward newTorque each step.
				if((Mathf.Abs(wc.rpm) > Mathf.Abs(wantedRPM))) {
					wc.motorTorque = 0f;
				}
				else {
					float currentTorque = wc.motorTorque;
					if(geri == false){
					wc.motorTorque = (currentTorque*0.9f + newTorque*.1f);
					}
					// This blend settles at minus one third of newTorque, so the driven wheels are
					// pushed the other way.
					if(geri == true ){
						wc.motorTorque = (currentTorque*0.7f - newTorque*.1f);
					}
					
				}
			}
			
			// update braking individually
			wc.brakeTorque = brake ? brakeTorque : 0f;
			
			// Also Update Steering
			wc.steerAngle = steer * wd.maxSteer;
		}
		
		// engine sound, turn it off in inspector if you like by removing (or disabling) audio source
		if(audioSource != null) {
			// Pitch rises linearly from 1 at idleRPM; with the defaults, 2500 RPM gives 1 +
			// 2000/2000 * 2.5 = 3.5, clamped to 1..10.
			audioSource.pitch = Mathf.Clamp(1.0f+(motorRPM-idleRPM)/(shiftUpRPM-idleRPM) * 2.5f, 1.0f, 10.0f);
			
			if(motorRPM > 100.0f) {
				if(!audioSource.isPlaying)
					audioSource.Play();
				// Each step above 100 RPM pushes the stop time forward, so the sound stops only
				// killEngineSoundTimeout seconds after RPM last exceeded 100.
				killEngine = Time.time + killEngineSoundTimeout;
			}
			else if(audioSource.isPlaying && Time.time > killEngine) {
				audioSource.Stop();
			}
		}
		

	}
	
	public void OnGUI() {
	}
	
}
