// The traffic car and police car prefabs, and what the race scene holds for them (the near-miss
// sign, the pursuit stars and the mission's RaceMode, the arrow to the chasing cop), built in code.
using UnityEngine;
using static GameHost;

public static class TrafficScene
{
	// Traffic and police cars are this long and wide, as the player's car.
	public static readonly Vector3 CarSize = new Vector3(2f, 1.5f, 4.5f);

	public static MobCar CarPrefab;
	public static MobCar CopPrefab;
	// The objects of the race scene loaded last.
	public static guiEffectsManager Effects;
	public static UILabel ComboLabel;
	public static CopStarsGuiManager Stars;

	// Has each race scene built with traffic, police and their HUD (after each GameHost.NewWorld and
	// RaceScene.Register).
	public static void Register()
	{
		CarPrefab = Car("TrafficCar", MobCar.Behaviour.CCnone);
		CopPrefab = Cop();
		RaceScene.TrafficPrefabs.Clear();
		RaceScene.TrafficPrefabs.Add(CarPrefab);
		RaceScene.CopPrefabs.Clear();
		RaceScene.CopPrefabs.Add(CopPrefab);
		RaceScene.Extra = AddToRace;
	}

	// Race scenes built after this hold no traffic.
	public static void Unregister()
	{
		RaceScene.TrafficPrefabs.Clear();
		RaceScene.CopPrefabs.Clear();
		RaceScene.Extra = null;
	}

	// A free ride through the mission's traffic, with cops at the level given (none at 0).
	public static PickRaceMode Mission(float density, float speed, int pursuitLevel)
	{
		return new PickRaceMode { missionType = Constants.MissionType.FreeRide, track = RaceMap.DesertDay, trafficDensity = density, trafficSpeed = speed, copsEnabled = pursuitLevel > 0, pursuitLevel = pursuitLevel };
	}

	// A car of the traffic placed in the scene from its prefab, as TrafficGenerator places it.
	public static MobCar Place(MobCar prefab, Vector3 position, float speed)
	{
		var mob = ((GameObject)Object.Instantiate(prefab.gameObject, position, Quaternion.identity)).GetComponent<MobCar>();
		mob.m_speed = speed;
		return mob;
	}

	// A hit between the player's car and another car, sent to both as physics would: the contact
	// normal points from the other car at the player's.
	public static void Hit(GameObject other, Vector3 normal)
	{
		RaceScene.Hit(other, normal, Vector3.zero);
		var contact = new ContactPoint { point = other.transform.position, normal = -normal };
		other.SendMessage("OnCollisionEnter", new Collision(RaceScene.Car, Vector3.zero, contact));
	}

	static void AddToRace(GameObject root)
	{
		RaceScene.Manager.copIndicatorInstance.AddComponent<CopDirectionVFX>();
		var hud = Child(root, "TrafficHUD");
		var mode = hud.AddComponent<RaceMode>();
		mode.root = Child(hud, "Mission");
		Stars = Child(hud, "Pursuit").AddComponent<CopStarsGuiManager>();
		Stars.stars = new UISprite[5];
		for (int i = 0; i < 5; i++)
			Stars.stars[i] = Child(Stars.gameObject, "Star" + i).AddComponent<UISprite>();
		mode.copsManager = Stars;
		Effects = Child(hud, "Effects").AddComponent<guiEffectsManager>();
		Effects.nearMissSign = Child(Effects.gameObject, "NearMiss");
		ComboLabel = Effects.comboLabel = Child(Effects.nearMissSign, "Combo").AddComponent<UILabel>();
	}

	static MobCar Car(string name, MobCar.Behaviour behaviour)
	{
		var car = Host.NewPrefab(name);
		car.layer = LayerMask.NameToLayer("MobLayer");
		car.AddComponent<Rigidbody>();
		car.AddComponent<HingeJoint>();
		var mob = car.AddComponent<MobCar>();
		mob.behaviour = behaviour;
		mob.target = Child(car, "JointTarget").transform;
		mob.lights = Child(car, "Lights");
		var detector = car.AddComponent<NearMissDetector>();
		detector.mob = mob;
		detector.me_collider = car.AddComponent<ME.MECollider>();
		detector.me_collider.size = CarSize;
		car.AddComponent<CarCollideJoint>();
		return mob;
	}

	// A police car: a traffic car with its own drive, the police AI (woken by the traffic) and the
	// wreck effects and sounds.
	static MobCar Cop()
	{
		var mob = Car("CopCar", MobCar.Behaviour.CCpolice);
		var car = mob.gameObject;
		car.AddComponent<CarControl>().maxSpeed = 70f;
		var ai = car.AddComponent<CopBotAi>();
		ai.enabled = false;
		ai.siren = Child(car, "Siren").AddComponent<AudioSource>();
		var visuals = car.AddComponent<CarVisuals>();
		visuals.crashEffect = Child(car, "Crash").AddComponent<ParticleSystem>();
		visuals.sparksEffect = Child(car, "Sparks").AddComponent<ParticleSystem>();
		visuals.sparksStayEffect = Child(car, "SparksStay").AddComponent<ParticleSystem>();
		var collide = car.AddComponent<CopCollide>();
		collide.carvisual = visuals;
		collide.copAi = ai;
		collide.bodyCollider = car.AddComponent<BoxCollider>();
		collide.ScratchBodyAudio = car.AddComponent<AudioSource>();
		collide.WreckAudio = car.AddComponent<AudioSource>();
		collide.ExplosionAudio = car.AddComponent<AudioSource>();
		return mob;
	}
}
