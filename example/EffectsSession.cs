// The session's part for the effects: a level's meshes batched, and the scene effects running a little.
using System;
using System.Linq;
using UnityEngine;

public static class EffectsSession
{
	public static void Run()
	{
		var level = new GameObject("Level");
		var road = new Material(Shader.Find("Diffuse")) { name = "Road" };
		// Grid(15) builds one mesh of (15+1)^2 = 256 vertices and 2*15^2 = 450 triangles, and the
		// whole road is this single mesh before batching.
		Mesh grid = EffectsScene.Grid(15);
		var track = EffectsScene.MeshObject("Road", level.transform, grid, road, Vector3.zero);
		// The message below counts the road object's children and the largest child mesh after
		// this call, so it reads the segments under the road object itself.
		DynamicBatching.Batch(level);
		Console.WriteLine("Dynamic batching: the " + grid.vertexCount + "-vertex road split into " + track.transform.childCount + " segments of at most "
			+ track.GetComponentsInChildren<MeshFilter>().Max(f => f.sharedMesh.vertexCount) + " vertices");
		var props = new GameObject("Props");
		for (int i = 0; i < 3; i++)
			EffectsScene.MeshObject("Barrier" + i, props.transform, EffectsScene.Grid(1), road, new Vector3(i * 4, 0, 0));
		// Only the third barrier gets StaticBatchingIgnore, which is the one the message calls
		// left apart; the merged mesh is looked up by the child name "StaticBatching Road", which
		// carries the material's name.
		props.transform.GetChild(2).gameObject.AddComponent<StaticBatchingIgnore>();
		StaticBatching.Batch(props);
		Console.WriteLine("Static batching: " + props.GetComponentsInChildren<MeshRenderer>().Count(r => !r.enabled) + " barriers merged into one "
			+ props.transform.Find("StaticBatching Road").GetComponent<MeshFilter>().sharedMesh.vertexCount + "-vertex mesh, one left apart");

		var ball = new GameObject("Ball");
		var stretch = ball.AddComponent<MegaStretch>();
		ball.AddComponent<MegaModifyObject>();
		var bounce = ball.AddComponent<BallBounce>();
		// squash starts at 0 and only ever takes a smaller stretch amount through Mathf.Min, so it
		// ends as the deepest negative amount, or 0 if the amount never drops below zero.
		float squash = 0, time = 0;
		// The loop ends once vel is positive with py above 0.1, the ball rising after contact, or
		// after 20 s of 0.02 s frames (1000 frames).
		while (!(bounce.vel > 0 && bounce.py > 0.1f) && time < 20)
		{
			Host.Frame(0.02f);
			time += 0.02f;
			squash = Mathf.Min(squash, stretch.amount);
		}
		Console.WriteLine("Ball: hits the ground and bounces back after " + time.ToString("0.00") + " s, squashed to " + squash.ToString("0.00"));

		var weather = new GameObject("Weather").AddComponent<WetRoadManaget>();
		weather.fxCamera = new GameObject("Reflection").AddComponent<ReflectionFx>();
		weather.fxCamera.reflectionCamera = new GameObject("ReflectionCamera").AddComponent<Camera>();
		weather.mats = new[] { road };
		weather.wetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1), new Keyframe(2, 0));
		var sparks = new GameObject("Sparks").AddComponent<RealTimeParticleSystem>();
		sparks.particles = sparks.gameObject.AddComponent<ParticleSystem>();
		// Four frames of 0.25 s make the 1 s the message names; the wet curve set above rises from
		// 0 at time 0 to 1 at time 1 and falls back to 0 at time 2.
		Host.Frames(4, 0.25f);
		string wettest = "wet road " + road.GetFloat("_WetPower").ToString("0.0") + " with reflection " + (weather.fxCamera.reflectionCamera.enabled ? "on" : "off");
		// Read before pausing, so the difference after the four paused frames is the sparks' own
		// time while the game stood still.
		float sparked = sparks.particles.time;
		PauseManager.setPause(true);
		Host.Frames(4, 0.25f);
		PauseManager.setPause(false);
		Console.WriteLine("Weather: " + wettest + " at 1 s; while the game paused 1 s the sparks ran on " + (sparks.particles.time - sparked).ToString("0.0") + " s");

		var hint = new UISprite[2];
		// Each pass builds a hint and its notification, then runs a frame, so the first
		// notification has run before the second exists; both hints are read only after the loop.
		for (int i = 0; i < 2; i++)
		{
			hint[i] = new GameObject("UseBrakes").AddComponent<UISprite>();
			hint[i].gameObject.SetActive(false);
			var hud = new GameObject("Hud").AddComponent<UseBrakeNotification>();
			hud.useBrakes = hint[i];
			hud.appearTime = 1;
			Host.Frame();
		}
		string shown = string.Join(", ", hint.Select(h => h.gameObject.activeSelf ? "shown" : "hidden"));
		// Only the second hint is checked after these frames, against its appearTime of 1.
		Host.Frames(70);
		Console.WriteLine("Brake hint at two starts: " + shown + "; after 1 s " + (hint[1].gameObject.activeSelf ? "still shown" : "faded out"));
	}
}
