/*
 * Plays races in the hosted race scene and checks driving, scoring, damage, revives and pause,
 * plus the Race model's own rules. Start builds a fresh world for each race and resets the static
 * state the scene reads: control type, the extra car hook, traffic and cop prefabs, pause and
 * video availability. It then starts a free ride on DesertDay, so a test can call it again midway
 * for a clean race. Time advances only through Host.Frames, and the counts here work out to 60
 * frames a second: the border drains 12 health over 120 frames at 6 a second. Input comes from
 * Host key presses, FingerGestures touches and Host.acceleration.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Extra reaches RaceScene before the race starts, and the nitro test uses it to take nitro off
	/// CarAstar. The traffic and cop prefab lists are emptied, and the tests place their own
	/// traffic with RaceScene.TrafficCar.
	/// </summary>
	static Race Start(Constants.ControllType controls = Constants.ControllType.ACC, System.Action<GameObject> extra = null)
	{
		GameHost.NewWorld();
		GameHost.Boot();
		Constants.Default.controllType = controls;
		RaceScene.Extra = extra;
		RaceScene.TrafficPrefabs.Clear();
		RaceScene.CopPrefabs.Clear();
		// Clears any pause an earlier race in the same test left behind.
		PauseManager.setPause(false, true);
		VideoManager.videoAvailable = true;
		RaceScene.Register();
		MenuScene.RegisterWindows();
		RaceScene.StartRace(new PickRaceMode { missionType = Constants.MissionType.FreeRide, track = RaceMap.DesertDay });
		return DataModel.RaceManager.CurrentRace;
	}

	/// <summary>
	/// Holds the key for one frame and releases it in the next, so the press and the release each
	/// get their own frame; the pause test toggles Escape this way.
	/// </summary>
	static void Tap(KeyCode key)
	{
		Host.PressKey(key);
		Host.Frame();
		Host.ReleaseKey(key);
		Host.Frame();
	}

	// A hit that throws the car backwards: physics has reversed its velocity by the time it reports the hit.
	static void Wreck()
	{
		var other = RaceScene.TrafficCar(RaceScene.Car.transform.position + Vector3.forward * 3f, 180f, 20f);
		RaceScene.Car.rigidbody.velocity = -RaceScene.Car.rigidbody.velocity;
		// A backward hit of 60 at full health kills at once: each revive test sees Killed straight
		// after Wreck.
		RaceScene.Hit(other, -Vector3.forward, Vector3.back * 60f);
	}

	[Fact]
	public void KeysTiltPedalsAndNitroDriveTheCarAndTheRaceScoresOnTheHud()
	{
		var race = Start(Constants.ControllType.KEYS);
		var car = RaceScene.Car.transform;
		var hud = RaceScene.Scores;
		// Six seconds bring the car to top speed, 1 on the control's scale, with the score shown
		// in red.
		Host.Frames(360);
		Assert.Equal(1f, RaceScene.Control.currentSpeed, 3);
		Assert.Equal(Color.red, hud.scoresLabel.color);
		Assert.True(race.TimeOnSpeed > 0f);
		Assert.Equal(((int)(float)race.Points).ToString(), hud.scoresLabel.text);
		Assert.Equal("0.3", hud.distanceLabel.text);
		Assert.False(RaceScene.OpposingLaneGui.activeSelf);

		// Left onto the oncoming side: the lane time grows and shows.
		Host.PressKey(KeyCode.LeftArrow);
		// The key is held only until the car crosses x = 7. The 60 frames after that give about a
		// second on the oncoming side, so lane time is above 0.9 and the label starts with "1.".
		while (car.position.x >= 7f)
			Host.Frame();
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.Frames(60);
		Assert.True(race.TimeOnLane > 0.9f);
		Assert.True(RaceScene.OpposingLaneGui.activeSelf);
		Assert.StartsWith("1.", RaceScene.OpposingLaneTime.text);

		// The brake pedal and the drift brake slow the car; the score leaves red below 0.9.
		FingerGestures.HostFingerDown(RaceScene.Brake.gameObject);
		Host.Frames(6);
		FingerGestures.HostFingerUp(RaceScene.Brake.gameObject);
		Host.PressKey(KeyCode.Space);
		Host.Frames(6);
		Host.ReleaseKey(KeyCode.Space);
		// Twelve frames of braking leave the speed between 0.4 and 0.8.
		Assert.InRange(RaceScene.Control.currentSpeed, 0.4f, 0.8f);
		Assert.NotEqual(Color.red, hud.scoresLabel.color);

		// Nitro speeds the car up to top speed and burns its tank of 10 at 2 a second.
		float before = RaceScene.Control.currentSpeed;
		Host.PressKey(KeyCode.LeftShift);
		Host.Frames(60);
		Assert.True(RaceScene.Control.currentSpeed - before > 0.3f);
		// One second of nitro burns 2 of the 10, leaving the bar at 0.8.
		Assert.Equal(0.8f, RaceScene.Nitro.Bar.fillAmount, 2);
		// The remaining 8 last four seconds and these frames run five, so nitro switches off with
		// the key still held.
		Host.Frames(300);
		Assert.False(LocalPlayer.instance.userInput.NitroInput);
		Assert.Equal(1f, RaceScene.Control.currentSpeed, 3);
		Host.ReleaseKey(KeyCode.LeftShift);

		// A held nitro button keeps nitro on, with its sound, until it is let go.
		Start();
		var sound = RaceScene.Control.GetComponent<CarSound>().nitroSound;
		FingerGestures.HostFingerDown(RaceScene.Nitro.gameObject);
		Host.Frames(30);
		Assert.True(LocalPlayer.instance.userInput.NitroInput && sound.isPlaying);
		// Half a second burns 1, leaving 0.9.
		Assert.Equal(0.9f, RaceScene.Nitro.Bar.fillAmount, 2);
		FingerGestures.HostFingerUp(RaceScene.Nitro.gameObject);
		// Lifting the finger stops nitro and its sound with no frame passing.
		Assert.False(LocalPlayer.instance.userInput.NitroInput || sound.isPlaying);

		// A car without nitro ignores Left Shift.
		Start(Constants.ControllType.KEYS, root => GarageManager.Instance.GetCarLOD("CarAstar", lod => lod.GetComponent<CarSettings>().hasNitro = false));
		Host.PressKey(KeyCode.LeftShift);
		Host.Frames(30);
		Assert.False(LocalPlayer.instance.userInput.NitroInput);
		Assert.Equal("nitro_disabled", RaceScene.Nitro.ssprite.spriteName);
		Host.ReleaseKey(KeyCode.LeftShift);

		// Tilt steers when the controls are set to the accelerometer.
		Start();
		// After five seconds of straight driving, a 0.5 tilt moves the car more than a unit off
		// its spawn x within two seconds.
		Host.Frames(300);
		Host.acceleration = new Vector3(0.5f, 0f, 0f);
		Host.Frames(120);
		Assert.True(RaceScene.Car.transform.position.x > RaceScene.SpawnX + 1f);
	}

	[Fact]
	public void HitsCostHealthOnTheHudAndAtZeroTheRaceIsKilledAndTimeSlows()
	{
		var race = Start();
		Host.Frames(120);
		var car = RaceScene.Car.transform;
		// This traffic car is placed 4 units ahead facing the same way (0 degrees); the oncoming
		// one is turned 180.
		var ahead = RaceScene.TrafficCar(car.position + Vector3.forward * 4f, 0f, 20f);
		RaceScene.Hit(ahead, -Vector3.forward, Vector3.back * 40f);
		// The rear hit, the oncoming hit and the side hit take health to 85, 75 and then 70.
		Assert.Equal(85f, race.Health);
		var oncoming = RaceScene.TrafficCar(car.position + Vector3.forward * 4f, 180f, 20f);
		RaceScene.Hit(oncoming, -Vector3.forward, Vector3.back * 80f);
		Assert.Equal(75f, race.Health);
		// A side hit also clears the steering: the key translation returns to 0 and the wheel
		// slider to its centre, 0.5.
		RaceScene.Keys.newTranslation = 1f;
		RaceScene.Hit(ahead, Vector3.left, Vector3.left * 5f);
		Assert.Equal(70f, race.Health);
		Assert.Equal(0f, RaceScene.Keys.newTranslation);
		Assert.Equal(0.5f, RaceScene.Wheel.slider.value);
		Host.Frame();
		// The health bar updates a frame later, showing 70 as 0.7, and the blood overlay is up.
		Assert.Equal(0.7f, RaceScene.Scores.healthSlider.value, 3);
		Assert.True(RaceScene.BloodTexture.alpha > 0.9f);

		// Scraping the border drains 6 a second; below 60 the lights go out.
		RaceScene.Car.SendMessage("OnCollisionEnter", new Collision(RaceScene.Border, Vector3.right));
		Host.Frames(120);
		RaceScene.Car.SendMessage("OnCollisionExit", new Collision(RaceScene.Border, Vector3.right));
		// 70 minus 2 seconds at 6 a second gives 58, and the race goes on.
		Assert.Equal(58f, race.Health, 0);
		Assert.Equal(RaceState.Playing, race.Status);

		// The setter clamps health at 0, so these repeated hits end the loop.
		while (race.Health > 0f)
			RaceScene.Hit(ahead, -Vector3.forward, Vector3.back * 40f);
		Assert.Equal(RaceState.Killed, race.Status);
		// Death detaches the camera, fills the glass overlay and offers the gold revive.
		Assert.False(RaceScene.Visuals.lightBeam.activeSelf);
		Assert.Equal(0f, RaceScene.Scores.healthSlider.value);
		Assert.Null(RaceScene.Camera.target);
		Assert.Equal(1f, RaceScene.GlassTexture.alpha);
		Assert.True(RaceScene.Revive.reviveGoldGO.gameObject.activeSelf);
		Vector3 camera = RaceScene.Camera.transform.position;
		// A second later the time scale is below 0.3, and the camera has moved over a unit along z
		// without a target.
		Host.Frames(60);
		Assert.True(Time.timeScale < 0.3f);
		Assert.True(RaceScene.Camera.transform.position.z > camera.z + 1f);
	}

	[Fact]
	public void ReviveForGoldCostsMoreEachTimeRefusesWithoutGoldAndEndsWhenAllUsed()
	{
		var race = Start();
		// A FinishGame window with a UIPanel lets the last assert find the finish window once the
		// revives run out.
		GameHost.Window("FinishGame").AddComponent<UIPanel>();
		// The cop is assembled while inactive, with every field CopCollide uses set, and only then
		// enabled. Its AI stays disabled, and a revive is expected to mark it DESTROYED.
		var cop = new GameObject("Cop");
		cop.SetActive(false);
		cop.AddComponent<Rigidbody>();
		var collide = cop.AddComponent<CopCollide>();
		collide.carvisual = cop.AddComponent<CarVisuals>();
		collide.carvisual.sparksStayEffect = new GameObject("Sparks").AddComponent<ParticleSystem>();
		collide.WreckAudio = collide.ExplosionAudio = collide.ScratchBodyAudio = cop.AddComponent<AudioSource>();
		collide.copAi = cop.AddComponent<CopBotAi>();
		collide.copAi.enabled = false;
		collide.copAi.siren = collide.WreckAudio;
		cop.SetActive(true);
		// 1200 gold pays for the first revive at 500 but not the second at 1000.
		DataModel.PlayerInfo.Gold = 1200;
		Host.Frames(120);

		Wreck();
		Vector3 crash = RaceScene.Car.transform.position;
		Assert.Equal(RaceState.Killed, race.Status);
		Host.Frames(60);
		Assert.Equal("500", RaceScene.ReviveCostLabel.text);
		RaceScene.ReviveGold.SendMessage("OnClick");
		// The revive restores full health where the car crashed, hides the offer and gives the
		// camera back.
		Assert.Equal(RaceState.Playing, race.Status);
		Assert.Equal(700, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal(race.StartingHealth, race.Health);
		Assert.Equal(crash.z, RaceScene.Car.transform.position.z, 3);
		Assert.Equal(CopBotAi.Mode.DESTROYED, collide.copAi.copMode);
		Assert.False(RaceScene.Revive.reviveGoldGO.gameObject.activeSelf);
		Assert.Same(RaceScene.Car.transform, RaceScene.Camera.target);
		// After a revive the body sits in IgnoreMobsTemporary. After 330 frames it is back in
		// PlayerBody and time runs at normal speed.
		var body = RaceScene.Visuals.ignoredColliders[0].gameObject;
		Assert.Equal(LayerMask.NameToLayer("IgnoreMobsTemporary"), body.layer);
		Host.Frames(330);
		Assert.Equal(1f, Time.timeScale, 3);
		Assert.Equal(LayerMask.NameToLayer("PlayerBody"), body.layer);

		Wreck();
		Host.Frame();
		Assert.Equal("1000", RaceScene.ReviveCostLabel.text);
		RaceScene.ReviveGold.SendMessage("OnClick");
		// 700 gold does not cover 1000, so the click changes nothing.
		Assert.Equal(RaceState.Killed, race.Status);
		Assert.Equal(700, (int)DataModel.PlayerInfo.Gold);
		DataModel.PlayerInfo.Gold = 5000;
		// Minutes on the offer: the slow motion has run its course, and the revive still ends it.
		Host.Frames(600, 1f);
		// With 5000 gold, this revive costs 1000 and the next one 1500, leaving 2500.
		RaceScene.ReviveGold.SendMessage("OnClick");
		Host.Frames(330);
		Assert.Equal(1f, Time.timeScale, 3);
		Wreck();
		Host.Frame();
		RaceScene.ReviveGold.SendMessage("OnClick");
		Assert.Equal(2500, (int)DataModel.PlayerInfo.Gold);

		// All revives used: the crash opens the finish window without offering any.
		Host.Frames(330);
		// The fourth crash finds no revive left.
		Wreck();
		// ReviveCar is called directly to read the status the button would get.
		Assert.Equal(ReviveStatus.AllUsed, GamePlayManager.instance.ReviveCar(ReviveReason.Gold));
		Assert.False(RaceScene.Revive.reviveGoldGO.gameObject.activeSelf);
		Assert.NotNull(ME.Windows.GetLastWindow().GetComponent<UIPanel>());
		Assert.Equal(2500, (int)DataModel.PlayerInfo.Gold);
	}

	[Fact]
	public void ReviveForVideoIsFreeOnceTheVideoIsWatchedAndNeedsAVideo()
	{
		var race = Start();
		DataModel.PlayerInfo.Gold = 0;
		// The counter is static, so the check is made relative to its value here.
		int watched = VideoManager.watchedVideos;
		Host.Frames(120);
		Wreck();
		Host.Frames(30);
		// Without a video the click does nothing: the race stays dead and time stays slowed.
		VideoManager.videoAvailable = false;
		RaceScene.ReviveVideo.SendMessage("OnClick");
		Assert.Equal(RaceState.Killed, race.Status);
		Assert.True(Time.timeScale < 1f);
		VideoManager.videoAvailable = true;
		RaceScene.ReviveVideo.SendMessage("OnClick");
		// A watched video revives for free, yet the gold cost for the next revive still rises to
		// 1000.
		Assert.Equal(watched + 1, VideoManager.watchedVideos);
		Assert.Equal(RaceState.Playing, race.Status);
		Assert.Equal(0, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("1000", race.ReviveCost.ToString());
		Host.Frames(120);
		// Two seconds after the revive the car is moving again.
		Assert.True(RaceScene.Control.currentSpeed > 0.2f);
	}

	[Fact]
	public void PauseButtonAndBackKeyPauseAndResumeAndExitAbortsWithoutGold()
	{
		var race = Start();
		Host.Frames(60);
		// The finger down alone pauses, with no frame needed: time stops and a window opens.
		FingerGestures.HostFingerDown(RaceScene.Pause.gameObject);
		Assert.Equal(RaceState.Paused, race.Status);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(ME.Windows.GetLastWindow());
		float z = RaceScene.Car.transform.position.z;
		float points = race.Points;
		Host.Frames(60);
		// While paused, 60 frames move neither the car nor the score.
		Assert.Equal(z, RaceScene.Car.transform.position.z);
		Assert.Equal(points, (float)race.Points);

		// Escape closes the pause window and resumes; pressed again it pauses, and the window's
		// Unpause button resumes.
		Tap(KeyCode.Escape);
		Assert.Equal(RaceState.Playing, race.Status);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(ME.Windows.GetLastWindow());
		Tap(KeyCode.Escape);
		Assert.Equal(RaceState.Paused, race.Status);
		ME.Windows.GetLastWindow().GetComponentInChildren<Unpause>().SendMessage("OnClick");
		Host.Frames(60);
		Assert.Equal(RaceState.Playing, race.Status);
		Assert.True(RaceScene.Car.transform.position.z > z);

		int gold = DataModel.PlayerInfo.Gold;
		// Exit aborts the race. Starting a new race afterwards leaves the old one Aborted, and no
		// gold is paid for it.
		RaceScene.Exit.SendMessage("OnClick");
		Assert.Equal(RaceState.Aborted, race.Status);
		Host.Frames(60);
		RaceScene.StartRace(Race.pickRaceMode);
		Assert.Equal(RaceState.Aborted, race.Status);
		Assert.Equal(gold, (int)DataModel.PlayerInfo.Gold);
	}

	[Fact]
	public void RaceScoresBuffersClampsAndCountsOnlyWhilePlayingOrKilled()
	{
		// Uses the Race model without the scene, with the combos copied into Race first, as in the
		// online highscore test.
		GameHost.NewWorld();
		GameHost.Boot();
		Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
		var race = DataModel.RaceManager.StartRace();
		int changes = 0;
		race.DistanceChangedEvent += r => changes++;
		// The distance event waits until 0.03 has built up: the first 0.015 fires nothing and the
		// second fires it once.
		race.AddDistance(0.015f);
		Assert.Equal(0, changes);
		race.AddDistance(0.015f);
		Assert.Equal(1, changes);
		// 0.03 of distance comes to 0.45 points, and 2.5 seconds on the opposite lane to 62 lane
		// money.
		Assert.Equal(0.45f, (float)race.Points, 4);
		race.AddTimeOnLane(2.5f);
		Assert.Equal(62, (int)race.TimeOnLaneMoney);
		// Health is clamped between 0 and StartingHealth.
		race.Health = -5f;
		Assert.Equal(0f, race.Health);
		race.Health = 500f;
		Assert.Equal(race.StartingHealth, race.Health);

		// While paused, time at speed is not counted and health does not change.
		race.Pause(true);
		race.AddTimeOnSpeed(1f);
		race.Health = 10f;
		Assert.Equal(0f, race.TimeOnSpeed);
		Assert.Equal(race.StartingHealth, race.Health);
		race.Pause(false);
		// Kill sets health to 0, and a killed race still counts time at speed: one second gives
		// 15.
		race.Kill();
		Assert.Equal(0f, race.Health);
		race.AddTimeOnSpeed(1f);
		Assert.Equal(15, (int)race.TimeOnSpeedMoney);
		// After Abort, distance stops counting and stays at 0.03.
		race.Abort();
		race.AddDistance(1f);
		Assert.Equal(0.03f, (float)race.Distance, 4);
	}

	[Fact]
	public void BrakingStopsTheCarAtZero()
	{
		Start();
		var control = RaceScene.Control;
		// With the player's control cleared, gas and brake are set on the car control directly.
		// Two seconds of full gas, then ten of full brake, must bring both speed and velocity to
		// exactly zero.
		LocalPlayer.instance.playerControl = null;
		control.gasInput = 1f;
		Host.Frames(120);
		control.gasInput = 0f;
		control.brakeInput = 1f;
		Host.Frames(600);
		Assert.Equal(0f, control.currentSpeed);
		Assert.Equal(Vector3.zero, control.rigidbody.velocity);
	}
}
