// The host's part of a play session: the objects the engine's first scene and the default car
// prefab would hold, built in code. Shared by the example and the tests.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
	// A fresh world on the PlayerPrefs folder given (a new temporary one when null).
	public static void NewWorld(string dataPath = null)
	{
		Host.Reset();
		Host.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("game-").FullName;
		RegisterDefaultCar();
	}

	public static void RegisterDefaultCar()
	{
		var car = new CarBuyableItem { id = "CarAstar", itemType = BuyableItemType.Car, maxSpeed = 60, acceleration = 5, brakes = 5, grip = 1, rank = 1 };
		Host.RegisterResource("Garage/Car/CarAstar", CarPrefab(car));
	}

	public static GameObject CarPrefab(CarBuyableItem item)
	{
		var prefab = Host.NewPrefab(item.id);
		prefab.AddComponent<CarBuyableItemView>().CarBuyableItem = item;
		return prefab;
	}

	// The first scene's start object, as the engine creates it, and one frame for Start.
	public static GameObject Boot()
	{
		var start = new GameObject("DataModel");
		// The shop's items that the game ships.
		start.AddComponent<GarageManager>().items = new List<string> { "CarBolt", "CarAstar", "DiskSport", "ColorRed", "UpgradeTurbo" };
		start.AddComponent<DataModel>();
		Host.Frame();
		return start;
	}

	// A value the scene would hold in a field the script keeps private.
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// A child of parent named name, holding a T.
	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		var go = Child(parent, name);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// A window prefab where ME.Windows loads it from.
	public static GameObject Window(string type)
	{
		var prefab = Host.NewPrefab(type);
		prefab.AddComponent<ME.Window>();
		Host.RegisterResource("Windows/" + type, prefab);
		return prefab;
	}
}
