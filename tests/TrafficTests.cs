/*
 * Runs races with traffic and cops and checks spawning, near-miss pay and combos, hits, chases and
 * pursuit gold. xUnit builds a new instance for each test, so the constructor boots a fresh world
 * for every test. It registers the race and traffic scenes and seeds Random with 7 so spawns
 * repeat, and Dispose unregisters the traffic scene afterwards. Start begins a mission with a
 * given density and pursuit level and returns the current race. Pass then judges one traffic car
 * at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : System.IDisposable
{
	public TrafficTests()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		RaceScene.Register();
		TrafficScene.Register();
		Random.seed = 7;
	}

	public void Dispose()
	{
		TrafficScene.Unregister();
	}

	static Race Start(float density, int pursuitLevel)
	{
		// The mission's middle argument, 45, is the traffic speed that every spawned car is
		// checked against.
		RaceScene.StartRace(TrafficScene.Mission(density, 45, pursuitLevel));
		return DataModel.RaceManager.CurrentRace;
	}

	// The player's car at the speed given (a share of its top speed) comes up from 10 units behind a
	// traffic car x to its side, and drives on past it.
	static MobCar Pass(float x, float speed = 1f, float mobSpeed = 45f)
	{
		var car = RaceScene.Car.transform;
		var mob = TrafficScene.Place(TrafficScene.CarPrefab, car.position + new Vector3(x, 0, 10), mobSpeed);
		RaceScene.Car.rigidbody.velocity = car.forward * RaceScene.Control.maxSpeed * speed;
		// In 75 frames the player's car drives past the placed car, and any near miss is counted
		// within that time.
		Host.Frames(75);
		return mob;
	}

	static MobCar[] Mobs()
	{
		return Cars<MobCar>();
	}

	static T[] Cars<T>() where T : Object
	{
		return (T[])Object.FindObjectsOfType(typeof(T));
	}

	[Fact]
	public void TrafficFollowsTheMissionAndCloseFastPassesBuildACombo()
	{
		Start(80, 0);
		Host.Frames(10);
		// 80 cars a kilometre: 24 on the 300 units ahead, each driving on at the traffic speed.
		Assert.Equal(24, Mobs().Length);
		Assert.All(Mobs(), m => Assert.Equal(45f, m.m_speed));
		var mob = Mobs()[0].transform;
		Vector3 from = mob.position;
		Host.Frame(0.1f);
		// At speed 45, a car moves 4.5 units along its forward axis in a 0.1 s frame.
		Assert.True((from + mob.forward * 4.5f - mob.position).magnitude < 0.01f);

		var race = Start(0, 0);
		var passed = Pass(2.5f);
		// A first pass at full speed 2.5 units to the side pays 5 and shows the sign, but a single
		// near miss leaves the combo label empty.
		Assert.Equal(5, (int)race.NearMissMoney);
		Assert.True(passed.nearMissed);
		Assert.True(TrafficScene.Effects.nearMissSign.activeSelf);
		Assert.Equal("", TrafficScene.ComboLabel.text);
		Host.Frames(30);
		// Thirty frames later nothing more has been paid for the same car, so each car counts
		// once.
		Assert.Equal(5, (int)race.NearMissMoney);
		Pass(-2.5f);
		Pass(2.5f);
		// Levels 2 and 3 add 4/4 and 9/4.
		Assert.Equal(5 + 6 + 7, (int)race.NearMissMoney);
		Assert.Equal(3, (int)race.nearMissCombos);
		// Three near misses in a row give combo 3 and the label x3.
		Assert.Equal("x3", TrafficScene.ComboLabel.text);

		var hit = TrafficScene.Place(TrafficScene.CarPrefab, RaceScene.Car.transform.position + new Vector3(0, 0, 4.5f), 45);
		// A hit ends the combo, so the next pass pays only the base 5 and the label clears.
		TrafficScene.Hit(hit.gameObject, Vector3.back);
		Pass(2.5f);
		Assert.Equal(18 + 5, (int)race.NearMissMoney);
		Assert.Equal("", TrafficScene.ComboLabel.text);
		Host.Frames(100);
		Assert.False(TrafficScene.Effects.nearMissSign.activeSelf);
	}

	[Fact]
	public void AHitTrafficCarBreaksLooseAndAHitCopChasesUntilWrecked()
	{
		var race = Start(99, 5);
		var stars = TrafficScene.Stars.stars;
		Host.Frames(40);
		// Pursuit level 5 lights every star fully; SetPursuitLevel(2) leaves two of them shown.
		Assert.All(stars, s => Assert.True(s.gameObject.activeSelf && s.alpha == 1f));
		GamePlayManager.instance.SetPursuitLevel(2);
		Assert.Equal(2, stars.Count(s => s.gameObject.activeSelf));

		// A plain traffic car driving in +z is picked. Once hit, it loses its joint, lights and
		// life but keeps moving forward at 45.
		var car = Mobs().First(m => m.behaviour == MobCar.Behaviour.CCnone && m.transform.forward.z > 0);
		TrafficScene.Hit(car.gameObject, Vector3.back);
		Host.Frame();
		Assert.True(car.GetComponent<HingeJoint>() == null);
		Assert.False(car.isAlive);
		Assert.False(car.lights.activeSelf);
		Assert.Equal(car.transform.forward * 45f, car.rigidbody.velocity);

		// A cop in traffic switches to CHASE when hit: its siren plays, its MobCar is disabled and
		// the direction arrow appears.
		var cop = Cars<CopBotAi>().First(c => c.copMode == CopBotAi.Mode.INTRAFFIC);
		TrafficScene.Hit(cop.gameObject, Vector3.back);
		Host.Frame();
		var arrow = CopDirectionVFX.instance;
		Assert.Equal(CopBotAi.Mode.CHASE, cop.copMode);
		Assert.True(cop.siren.isPlaying);
		Assert.False(cop.GetComponent<MobCar>().enabled);
		Assert.True(arrow.gameObject.activeSelf);
		// The player drives off ahead: the cop gives chase and the arrow points back at it.
		RaceScene.Car.transform.position = cop.transform.position + new Vector3(0, 0.8f, 30);
		Host.Frames(30);
		var control = cop.GetComponent<CarControl>();
		Assert.Equal(1f, control.gasInput);
		Assert.True((RaceScene.Car.transform.position - cop.transform.position).z < 30);
		// Full gas and a gap under 30 show the cop closing in. A dot product above 0.9 keeps the
		// arrow within about 26 degrees of the cop.
		Assert.True(Vector3.Dot(arrow.transform.forward, (cop.transform.position - arrow.transform.position).normalized) > 0.9f);

		// Ramming the back of a traffic car wrecks it.
		var contact = new ContactPoint { point = cop.transform.position, normal = -cop.transform.forward };
		cop.SendMessage("OnCollisionEnter", new Collision(car.gameObject, Vector3.zero, contact));
		Assert.Equal(CopBotAi.Mode.DESTROYED, cop.copMode);
		Assert.False(cop.siren.isPlaying);
		Assert.False(arrow.gameObject.activeSelf);
		Assert.True(cop.GetComponent<CarVisuals>().crashEffect.isPlaying);
		Host.Frames(200);
		// After 200 frames the wrecked cop has come to a stop.
		Assert.Equal(0f, control.currentSpeed);

		ComboManager.getInstance().AddNearMissCombo();
		ComboManager.getInstance().AddNearMissCombo();
		int gold = race.Gold - race.PursuitGold;
		Assert.True(gold >= 11);
		// Pursuit gold is half of the race's other gold, cut to an int: 11 would give 5.
		Assert.Equal((int)(gold * 0.5f), (int)race.PursuitGold);
	}

	[Fact]
	public void OncomingCarsAndCopsKeepTheirSidesAndAChasingCopOutlivesTheTraffic()
	{
		Start(99, 5);
		// Cars on the low-x side of opposingLaneDistance face -z and all others face +z. Cops
		// appear only on the high side, and a waiting cop stands still.
		Assert.All(Mobs(), m => Assert.Equal(m.transform.position.x < GamePlayManager.instance.opposingLaneDistance, m.transform.forward.z < 0));
		var cops = Cars<CopBotAi>();
		Assert.NotEmpty(cops);
		Assert.All(cops, c => Assert.True(c.enabled && c.transform.position.x > GamePlayManager.instance.opposingLaneDistance));
		var waiting = cops.First(c => c.copMode == CopBotAi.Mode.WAITING);
		Assert.Equal(0f, waiting.GetComponent<MobCar>().m_speed);

		// Within 30 units of the player a waiting cop starts the chase and leaves the traffic.
		RaceScene.Car.transform.position = waiting.transform.position - new Vector3(0, 0, 25);
		Host.Frame();
		Assert.Equal(CopBotAi.Mode.CHASE, waiting.copMode);
		var left = Mobs().Where(m => m.enabled).ToArray();
		// Jumping 1000 units ahead removes the traffic left behind but not the chasing cop, and
		// new traffic appears more than 200 units ahead.
		RaceScene.Car.transform.position += new Vector3(0, 0, 1000);
		Host.Frames(10);
		Assert.All(left, m => Assert.True(m == null));
		Assert.True(waiting != null);
		Assert.Contains(Mobs(), m => m.transform.position.z > RaceScene.Car.transform.position.z + 200);
	}

	[Fact]
	public void NoNearMissWhenSlowOrWideAndANewRaceStartsTheCombo()
	{
		var race = Start(0, 0);
		// A slow car passed at 60% of top speed, or a pass 3.5 units wide, earns nothing. The pass
		// at -2.5 then pays the base 5 of a first near miss in this race.
		Pass(2.5f, 0.6f, 20f);
		Pass(3.5f);
		Assert.Equal(0, (int)race.NearMissMoney);
		Pass(-2.5f);
		Assert.Equal(5, (int)race.NearMissMoney);
	}
}
