// A race map scene ("Desert_DAY", "City_NIGHT", ... as RaceManager.MapForResult names them) as the
// engine would load it: the race's manager with the player's car (the race model "Garage/Car/<id>LOD"),
// the camera, the road, the traffic, the HUD with its controls, the crash overlay, and the pause, back
// and exit buttons, built in code.
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameHost;

public static class RaceScene
{
	// Road across x: lanes left of GamePlayManager.opposingLaneDistance (7.7) carry oncoming traffic.
	public static readonly float[] Lanes = { 2f, 5.5f, 10f, 13.5f };
	public const float SpawnX = 10f;
	public const float BorderX = 15.5f;

	// Traffic and police car prefabs the scene's TrafficGenerator takes; empty unless someone adds them.
	public static readonly List<MobCar> TrafficPrefabs = new List<MobCar>();
	public static readonly List<MobCar> CopPrefabs = new List<MobCar>();
	// Called at the end of each build with the scene's root, for more objects of the race scene. Set it
	// (do not add to it) so that a second world does not build them twice.
	public static Action<GameObject> Extra;

	// The objects of the scene loaded last.
	public static GameObject Root;
	public static GamePlayManager Manager;
	public static CamSmoothFollow Camera;
	public static RoadTileLoader Road;
	public static TrafficGenerator Traffic;
	public static GameObject Border;
	public static GameScoresView Scores;
	public static GameObject OpposingLaneGui;
	public static UILabel OpposingLaneTime;
	public static UITexture GlassTexture;
	public static UITexture BloodTexture;
	public static KeysControll Keys;
	public static AccControll Tilt;
	public static pedalPress Brake;
	public static pedalTouch Left;
	public static pedalTouch Right;
	public static nitroTouch Nitro;
	public static SliderCentric Wheel;
	public static ReviveManager Revive;
	public static ReviveButton ReviveGold;
	public static ReviveButton ReviveVideo;
	public static UILabel ReviveCostLabel;
	public static FinishGameButton FinishGame;
	public static FadeOutGUI Fade;
	public static PauseFingerDown Pause;
	public static GameBackButton Back;
	public static ExitRaceButton Exit;

	// The player's car in the scene (set once GarageManager.GetCarLOD has called back).
	public static GameObject Car { get { return LocalPlayer.instance.motor != null ? LocalPlayer.instance.motor.gameObject : null; } }
	public static CarControl Control { get { return Car.GetComponent<CarControl>(); } }
	public static CarCollide Collide { get { return Car.GetComponent<CarCollide>(); } }
	public static CarVisuals Visuals { get { return Car.GetComponent<CarVisuals>(); } }

	// Registers every race map's scene builder (after each GameHost.NewWorld).
	public static void Register()
	{
		foreach (RaceMap map in Enum.GetValues(typeof(RaceMap)))
			Host.RegisterScene(RaceManager.MapForResult(map), Build);
	}

	// The mission picked on the map (MapPickElement.OnClick) and started by the mission window's start
	// button, its map set as StartMissionRaceButton sets it. The video is off for the click, so no
	// booster window waits. One frame runs the scene's Start.
	public static void StartRace(PickRaceMode mission)
	{
		Race.pickRaceMode = mission;
		var start = new GameObject("Start").AddComponent<StartRaceButton>();
		start.scene = RaceManager.MapForResult(mission.track);
		bool video = VideoManager.videoAvailable;
		VideoManager.videoAvailable = false;
		start.SendMessage("OnClick");
		VideoManager.videoAvailable = video;
		Host.Frame();
	}

	// A hit from another object as physics would send it to the player's car: the other object, its
	// heading and velocity, and one contact at the car's body with the given normal.
	public static void Hit(GameObject other, Vector3 normal, Vector3 relativeVelocity)
	{
		var contact = new ContactPoint { point = Car.transform.position, normal = normal, thisCollider = Collide.bodyCollider };
		Car.SendMessage("OnCollisionEnter", new Collision(other, relativeVelocity, contact));
	}

	// A car of the traffic lane beside the player's, for hits (layer MobLayer, with a body).
	public static GameObject TrafficCar(Vector3 position, float heading, float speed)
	{
		var car = new GameObject("TrafficCar");
		car.layer = LayerMask.NameToLayer("MobLayer");
		car.transform.position = position;
		car.transform.rotation = Quaternion.Euler(0f, heading, 0f);
		car.AddComponent<Rigidbody>().velocity = car.transform.forward * speed;
		return car;
	}

	public static void Build()
	{
		// Everything is built inactive and woken at the end, so each script finds its fields set.
		Root = new GameObject("Race");
		Root.SetActive(false);
		var music = Child(Root, "Music").AddComponent<PlaylistController>();
		music.songs = new[] { new AudioClip { name = "menu" }, new AudioClip { name = "gameplay" } };
		Camera = Child(Root, "Main Camera").AddComponent<CamSmoothFollow>();
		Camera.gameObject.AddComponent<Camera>();
		Camera.tag = "MainCamera";

		RegisterCarLOD(DataModel.Inventory.CurrentCar.id);
		Manager = Child(Root, "GamePlayManager").AddComponent<GamePlayManager>();
		Manager.LevelToLoad = Host.NewPrefab("Level");
		Manager.copIndicatorInstance = Host.NewPrefab("CopIndicator");
		Manager.playerSpawnPoint = Child(Root, "SpawnPoint").transform;
		Manager.playerSpawnPoint.position = new Vector3(SpawnX, 0.8f, 0f);

		// The road's centre line runs through the player's lane at the car's height, so a revived car
		// that faces the next tile's end keeps to its lane.
		Road = Child(Root, "Road").AddComponent<RoadTileLoader>();
		Road.transform.position = Manager.playerSpawnPoint.position;
		Road.tilePrefabs = new[] { Tile() };
		Border = Child(Root, "Border");
		Border.layer = LayerMask.NameToLayer("RoadBorder");
		Border.transform.position = new Vector3(BorderX, 0.5f, 0f);
		Traffic = Child(Root, "Traffic").AddComponent<TrafficGenerator>();
		Traffic.carPrefabs = TrafficPrefabs.ToArray();
		Traffic.copPrefabs = CopPrefabs.ToArray();
		Traffic.lanes = Lanes;

		var hud = Child(Root, "HUD");
		Scores = hud.AddComponent<GameScoresView>();
		Scores.scoresLabel = Child(hud, "Scores").AddComponent<UILabel>();
		Scores.distanceLabel = Child(hud, "Distance").AddComponent<UILabel>();
		Scores.healthSlider = Child(hud, "Health").AddComponent<UISlider>();
		OpposingLaneGui = Child(hud, "OpposingLane");
		OpposingLaneGui.AddComponent<RegisterOLGui>();
		OpposingLaneTime = Child(OpposingLaneGui, "Time").AddComponent<UILabel>();
		OpposingLaneTime.gameObject.AddComponent<RegisterOL_timeGui>();
		GlassTexture = Child(hud, "Glass").AddComponent<UITexture>();
		var crash = GlassTexture.gameObject.AddComponent<CrashTexture>();
		BloodTexture = crash.bloodTexture = Child(hud, "Blood").AddComponent<UITexture>();

		Keys = Child(hud, "Keys").AddComponent<KeysControll>();
		Tilt = Child(hud, "Tilt").AddComponent<AccControll>();
		Brake = Pedal<pedalPress>(hud, "Brake");
		Brake.pedalType = pedalPress.PedalType.BRAKE;
		Brake.tb_down = Brake.GetComponent<TBFingerDown>();
		Brake.tb_up = Brake.GetComponent<TBFingerUp>();
		Left = Steer(hud, "Left", pedalPress.PedalType.LEFT);
		Right = Steer(hud, "Right", pedalPress.PedalType.RIGHT);
		Nitro = Pedal<nitroTouch>(hud, "Nitro");
		Nitro.tb_down = Nitro.GetComponent<TBFingerDown>();
		Nitro.tb_up = Nitro.GetComponent<TBFingerUp>();
		Nitro.ssprite = Nitro.gameObject.AddComponent<UISprite>();
		Nitro.ssprite.spriteName = "nitro_off";
		Nitro.OnName = "nitro_on";
		Nitro.disabledName = "nitro_disabled";
		Nitro.Bar = Child(Nitro.gameObject, "Bar").AddComponent<UISprite>();
		Wheel = Child(hud, "Wheel").AddComponent<SliderCentric>();
		Wheel.slider = Wheel.gameObject.AddComponent<UISlider>();

		Pause = Pedal<PauseFingerDown>(hud, "Pause");
		Pause.tb_down = Pause.GetComponent<TBFingerDown>();
		Back = Child(hud, "BackKey").AddComponent<GameBackButton>();
		Set(Back, "backButton", Pause);
		Exit = Child(hud, "Exit").AddComponent<ExitRaceButton>();

		var overlay = Child(Root, "ReviveOverlay");
		Revive = overlay.AddComponent<ReviveManager>();
		Revive.reviveFreeGO = Button(overlay, "ReviveVideo");
		ReviveVideo = Revive.reviveFreeGO.gameObject.AddComponent<ReviveButton>();
		ReviveVideo.reason = ReviveReason.Video;
		Revive.reviveGoldGO = Button(overlay, "ReviveGold");
		ReviveGold = Revive.reviveGoldGO.gameObject.AddComponent<ReviveButton>();
		ReviveGold.reason = ReviveReason.Gold;
		ReviveCostLabel = Child(ReviveGold.gameObject, "Cost").AddComponent<UILabel>();
		ReviveGold.gameObject.AddComponent<ReviveCost>().costLabel = ReviveCostLabel;
		Revive.AbortRaceGO = Button(overlay, "Abort");
		FinishGame = Revive.AbortRaceGO.gameObject.AddComponent<FinishGameButton>();
		Fade = Child(Root, "Fade").AddComponent<FadeOutGUI>();
		Fade.cover = Fade.gameObject.AddComponent<UISprite>();

		// The buttons of the overlay wait hidden until a crash.
		foreach (var button in new[] { Revive.reviveFreeGO, Revive.reviveGoldGO, Revive.AbortRaceGO })
			button.gameObject.SetActive(false);
		if (Extra != null)
			Extra(Root);
		Root.SetActive(true);
	}

	// The car's race model: body, wheels, lights, effects and the scripts that drive it.
	public static void RegisterCarLOD(string id)
	{
		string path = AssetsLoader.GetFileName(id + "LOD", AssetsLoader.GetItemDirectory(id));
		if (Resources.Load<GameObject>(path) != null)
			return;
		var car = Host.NewPrefab(id + "LOD");
		car.layer = LayerMask.NameToLayer("Car");
		car.AddComponent<Rigidbody>();
		var visuals = car.AddComponent<CarVisuals>();
		var body = Child(car, "body").AddComponent<MeshRenderer>();
		body.sharedMaterial = new Material(Shader.Find("Car/Body")) { name = "Body" };
		visuals.bobyMesh = body;
		var resources = car.AddComponent<CarResources>();
		resources.carVisuals = visuals;
		resources.bodyRenderer = body;
		resources.bodyMaterial = body.sharedMaterial;
		var collider = Child(car, "Collider");
		collider.layer = LayerMask.NameToLayer("PlayerBody");
		visuals.ignoredColliders = new Collider[] { collider.AddComponent<BoxCollider>() };
		visuals.MeshFL = Child(car, "MeshFL").transform;
		visuals.PivotFR = Child(car, "PivotFR").transform;
		visuals.MeshFR = Child(visuals.PivotFR.gameObject, "MeshFR").transform;
		visuals.MeshRL = Child(car, "MeshRL").transform;
		visuals.MeshRR = Child(car, "MeshRR").transform;
		visuals.backFlares = Child(car, "BackFlares");
		visuals.backReflectionFlares = Child(car, "BackReflectionFlares");
		visuals.lightPoint = Child(car, "LightPoint");
		visuals.lightBeam = Child(car, "LightBeam");
		visuals.crashEffect = Child(car, "Crash").AddComponent<ParticleSystem>();
		visuals.sparksEffect = Child(car, "Sparks").AddComponent<ParticleSystem>();
		visuals.sparksStayEffect = Child(car, "SparksStay").AddComponent<ParticleSystem>();

		var control = car.AddComponent<CarControl>();
		control.leftWheels = new[] { Child(car, "WheelFL").AddComponent<WheelCollider>(), Child(car, "WheelRL").AddComponent<WheelCollider>() };
		control.rightWheels = new[] { Child(car, "WheelFR").AddComponent<WheelCollider>(), Child(car, "WheelRR").AddComponent<WheelCollider>() };
		car.AddComponent<PlayerControl>();
		var motor = car.AddComponent<PlayerCarMotor>();
		motor.control = control;
		motor.mecollider = car.AddComponent<ME.MECollider>();
		motor.mecollider.size = new Vector3(2f, 1.5f, 4.5f);
		var collide = car.AddComponent<CarCollide>();
		collide.carvisual = visuals;
		collide.bodyCollider = visuals.ignoredColliders[0];
		collide.ScratchBodyAudio = car.AddComponent<AudioSource>();
		car.AddComponent<CarSound>().nitroSound = Child(car, "Nitro").AddComponent<AudioSource>();
		car.AddComponent<CarSettings>().hasNitro = true;
		Host.RegisterResource(path, car);
	}

	// A straight road tile of 100 units along z.
	static RoadTile Tile()
	{
		var tile = Host.NewPrefab("RoadTile").AddComponent<RoadTile>();
		tile.endPoint = Child(tile.gameObject, "End").transform;
		tile.endPoint.localPosition = new Vector3(0f, 0f, 100f);
		return tile;
	}

	static T Pedal<T>(GameObject parent, string name) where T : Component
	{
		var pedal = Child(parent, name);
		pedal.AddComponent<TBFingerDown>();
		pedal.AddComponent<TBFingerUp>();
		return pedal.AddComponent<T>();
	}

	static pedalTouch Steer(GameObject parent, string name, pedalPress.PedalType type)
	{
		var pedal = Pedal<pedalTouch>(parent, name);
		pedal.pedalType = type;
		pedal.tb_down = pedal.GetComponent<TBFingerDown>();
		pedal.tb_up = pedal.GetComponent<TBFingerUp>();
		return pedal;
	}

	// A button of the crash overlay that slides between its hidden and shown places.
	static Showable Button(GameObject parent, string name)
	{
		var button = Child(parent, name).AddComponent<Showable>();
		button.showGO = Child(parent, name + "Shown");
		button.hideGO = Child(parent, name + "Hidden");
		button.hideGO.transform.position = new Vector3(0f, -1f, 0f);
		return button;
	}
}
