/*
 * Drives Program.Run one command line at a time and checks what the car's scripts leave behind:
 * wheel torques and angles, gear, sound, PlayerPrefs flags and the level asked for. Program and
 * the engine classes keep static state, so tests run one at a time and each starts by resetting
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Through the start in example/, as the player drives it. The engine's static state is shared, so
// each test resets it.
public class GameTests {
	/// <summary>
	/// Application's level list and load count are not reset here, so tests compare loads against a
	/// value read first.
	/// </summary>
	public GameTests () {
		Program.settings.Clear();
		Input.horizontal = Input.vertical = 0f;
		Input.jump = false;
		Time.time = 0f;
		GUI.tap = null;
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Splits on single spaces only and calls Program.Run directly, so exceptions reach the test
	/// instead of being printed as Main does.
	/// </summary>
	static void Run (string line) { Program.Run(line.Split(' ')); }
	static CarController Car { get { return Program.car; } }
	static List<WheelCollider> Wheels { get { return Program.Colliders(); } }

	// Set-up
	[Fact]
	public void StartMakesFourWheelCollidersFromTheInspector () {
		// Set commands must come before level: each is checked on a throwaway car and stored, then
		// applied to the new car that level builds.
		Run("set suspensionDistance 0.3");
		Run("set springs 500");
		Run("set dampers 4");
		Run("set wheelRadius 0.4");
		Run("level scene1");
		Assert.Equal(4, Wheels.Count);
		Assert.All(Wheels, wc => Assert.Equal(new[] { 0.3f, 500f, 4f, 0.4f }, new[] { wc.suspensionDistance, wc.suspensionSpring.spring, wc.suspensionSpring.damper, wc.radius }));
	}

	[Fact]
	public void TractorHasFrontAndBackRadii () {
		Run("set isTractor true");
		Run("set FrontWheelRadius 0.7");
		Run("set BackWheelRadius 1.1");
		Run("level scene1");
		Assert.Equal(new[] { 0.7f, 0.7f, 1.1f, 1.1f }, Wheels.ConvertAll(wc => wc.radius));
	}

	[Fact]
	public void WheelNotConnectedThrows () {
		Run("set wheelBL none");
		Assert.Equal("wheel not connected to script!", Assert.Throws<Exception>(() => Run("level scene1")).Message);
	}

	// Driving
	[Fact]
	public void ThrottleDrivesBackWheelsSteerTurnsFrontJumpBrakes () {
		Run("set maxSteerAngle 20");
		Run("level scene1");
		Run("input 0.5 1");
		Run("frames 1");
		// Colliders come as FR, FL, BR, BL; with wheelDrive unset only the back pair gets torque,
		// and steering is 0.5 × 20 = 10 degrees on the front pair.
		Assert.Equal(new[] { false, false, true, true }, Wheels.ConvertAll(wc => wc.motorTorque > 0f));
		Assert.Equal(new[] { 10f, 10f, 0f, 0f }, Wheels.ConvertAll(wc => wc.steerAngle));
		Assert.All(Wheels, wc => Assert.Equal(0f, wc.brakeTorque));
		Run("input 0 0 1");
		Run("frames 1");
		Assert.All(Wheels, wc => Assert.Equal(2000f, wc.brakeTorque));
	}

	[Theory]
	[InlineData("Front", true, false)]
	[InlineData("All", true, true)]
	public void DrivenWheelsFollowWheelDrive (string drive, bool front, bool back) {
		Run("set wheelDrive " + drive);
		Run("level scene1");
		Run("input 0 1");
		Run("frames 1");
		Assert.Equal(new[] { front, front, back, back }, Wheels.ConvertAll(wc => wc.motorTorque > 0f));
	}

	[Fact]
	public void InactiveCheckForActiveHoldsTheCarBraked () {
		Run("set checkForActive false");
		Run("level scene1");
		Run("input 1 -1");
		Run("frames 1");
		Assert.Equal(1, Car.CurrentGear);
		Assert.All(Wheels, wc => Assert.Equal(new[] { 2000f, 0f }, new[] { wc.brakeTorque, wc.steerAngle }));
	}

	[Fact]
	public void WheelGraphicsTurnAndSitOnTheGroundOrHangInTheAir () {
		Run("level scene1");
		Run("rpm 60");
		Run("frames 1");
		// 60 rpm for one 0.02 s frame is 0.02 of a turn, 7.2 degrees; on the ground the wheel
		// centre sits 0.25 above y = 0.
		Assert.Equal(7.2f, Car.wheelFR.localRotation.eulerAngles.x, 3);
		Assert.Equal(0.25f, Car.wheelFR.position.y, 3);
		Run("move 0 5 -1000");
		Run("frames 1");
		// At y 5 the wheel's mount is 4.7, too high for a ground hit, so the wheel hangs a further
		// 0.2 below it.
		Assert.Equal(5f - 0.3f - 0.2f, Car.wheelFR.position.y, 3);
	}

	// Gearbox
	[Fact]
	public void ShiftsUpAboveShiftUpRPMWithThrottle () {
		Run("level scene1");
		Run("input 0 1");
		Run("rpm 300");
		Run("frames 60");
		Assert.Equal(2, Car.CurrentGear);
	}

	[Fact]
	public void ShiftsDownBelowShiftDownRPMButNotBelowFirst () {
		Run("level scene1");
		Car.currentGear = 4;
		Run("frames 100");
		Assert.Equal(1, Car.CurrentGear);
	}

	[Fact]
	public void BackwardInFirstDropsToReverseAndForwardReturnsAfterTheWait () {
		Run("level scene1");
		Run("input 0 -1");
		Run("frames 1");
		Assert.Equal(0, Car.CurrentGear);
		Assert.True(Wheels[2].motorTorque < 0f);
		Run("input 0 1");
		Run("frames 1");
		Assert.Equal(0, Car.CurrentGear);
		Run("frames 5");
		Assert.Equal(1, Car.CurrentGear);
	}

	[Fact]
	public void ShiftUpAndDownKeepWithinGearsAndWaitOutTheDelay () {
		Run("level scene1");
		Run("shift up");
		// This second shift comes with no time passed and is held by the delay; then one second
		// between shifts lets each go, six ups capping at 5 and six downs stopping at 0.
		Run("shift up");
		Assert.Equal(2, Car.CurrentGear);
		for (int i = 0; i < 6; i++) {
			Time.timeSinceLevelLoad += 1f;
			Run("shift up");
		}
		Assert.Equal(5, Car.CurrentGear);
		for (int i = 0; i < 6; i++) {
			Time.timeSinceLevelLoad += 1f;
			Run("shift down");
		}
		Assert.Equal(0, Car.CurrentGear);
	}

	// The forward/reverse button: 400, 55, 50, 100 of 480x320 is 800, 110, 100, 200 of 960x640.
	[Fact]
	public void ButtonTapTogglesGeriWhichDrivesBackward () {
		Run("level scene1");
		Assert.Same(Program.button.ileri, Program.button.vitesstyle.normal.background);
		Run("tap 850 200");
		Run("input 0 1");
		// OnGUI runs last in a frame, so the tap toggles geri in the first frame and backward
		// torque shows in the second.
		Run("frames 2");
		Assert.True(Car.geri);
		Assert.Same(Program.button.geri, Program.button.vitesstyle.normal.background);
		Assert.True(Wheels[2].motorTorque < 0f);
		Run("tap 700 200");
		Run("frames 1");
		Assert.True(Car.geri);
		Run("tap 850 200");
		Run("frames 1");
		Assert.False(Car.geri);
		Assert.Same(Program.button.ileri, Program.button.vitesstyle.normal.background);
	}

	// Engine sound: pitch 1.0 at idleRPM (500) to 3.5 at shiftUpRPM (2500).
	[Fact]
	public void EngineSoundFollowsRPMAndStopsAfterTheTimeout () {
		Run("level scene1");
		Run("rpm 300");
		Run("frames 20");
		Assert.True(Car.MotorRunning);
		Assert.Equal(1f + (Car.MotorRPM - 500f) / 2000f * 2.5f, ((AudioSource)Program.body.GetComponent(typeof(AudioSource))).pitch, 3);
		Run("rpm 0");
		// 100 frames at rpm 0 are 2 s and the engine still runs; 150 more bring it to 5 s, and by
		// then it has stopped.
		Run("frames 100");
		Assert.True(Car.MotorRunning);
		Run("frames 150");
		Assert.False(Car.MotorRunning);
	}

	[Fact]
	public void CurrentSpeedIsKilometresAnHour () {
		Run("level scene1");
		Run("velocity 3 0 4");
		// Velocity 3, 0, 4 has magnitude 5 m/s, and 5 × 3.6 is 18 km/h.
		Assert.Equal(18f, Car.CurrentSpeed, 3);
	}

	[Fact]
	public void TotalDistanceIsTheDistanceDriven () {
		Run("level scene1");
		Run("rpm 60");
		Run("frames 50");
		// 50 frames of 0.02 s at 60 rpm are one turn of a wheel of radius 0.25.
		Assert.Equal(2f * Mathf.PI * 0.25f, Car.TotalDistance, 3);
	}

	// Level finish and game over
	[Theory]
	[InlineData("scene1", "0 0.5 -400", "sahne2", 1, "levelMenu")]
	[InlineData("scene1", "0 0.5 -420", "sahne2", 0, "scene1")]
	[InlineData("scene3", "-230 0.5 0", "sahne4", 1, "levelMenu")]
	[InlineData("scene8", "0 0.5 450", "sahne9", 0, "scene8")]
	[InlineData("scene8", "0 230 450", "sahne9", 1, "levelMenu")]
	[InlineData("scene10", "0 0.5 5000", "sahne11", 0, "mainMenu")]
	public void CrossingTheFinishUnlocksTheNextLevel (string level, string position, string flag, int value, string asked) {
		// Each level has its own finish: on scene1 z -400 passes and -420 does not, scene8 also
		// needs height, and scene10 asks for mainMenu with no flag set.
		Run("level " + level);
		Run("move " + position);
		Run("frames 1");
		Assert.Equal(value, PlayerPrefs.GetInt(flag));
		Assert.Equal(asked, Application.loadedLevelName);
	}

	[Fact]
	public void HittingEngelReloadsTheLevel () {
		Run("level scene4");
		int loads = Application.loads;
		// Only an object named engel reloads, and it reloads the same level.
		Run("hit wall");
		Assert.Equal(loads, Application.loads);
		Run("hit engel");
		Assert.Equal(loads + 1, Application.loads);
		Assert.Equal("scene4", Application.loadedLevelName);
	}
}
