/*
 * Builds small scenes on the stub engine, steps them frame by frame and checks what the batching,
 * effect and UI helpers leave behind. Each test starts with GameHost.NewWorld and makes its
 * objects directly or through EffectsScene.MeshObject. It then calls a batching entry point, or
 * Host.Frame or Host.Frames with a frame length in seconds, and asserts positions, mesh data,
 * material values and enabled or active flags. Near compares vectors with the stub's tolerant ==,
 * while Assert.Equal with a precision argument rounds floats to that many decimals.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static Material Mat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	/// <summary>
	/// The stub's == passes when the squared distance is under about 1e-10, that is about 1e-5
	/// apart, so rounding in rotations passes; Vector2 arguments widen to Vector3 with z 0.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(expected == actual, expected + " != " + actual);
	}

	[Fact]
	public void DynamicBatchingSplitsLargeAndScaledMeshesWithTheScaleBakedIn()
	{
		GameHost.NewWorld();
		var root = new GameObject("Level");
		var road = Mat("Road");
		var big = EffectsScene.MeshObject("Big", root.transform, EffectsScene.Grid(15), road, Vector3.zero);
		var scaled = EffectsScene.MeshObject("Scaled", root.transform, EffectsScene.Grid(2), road, Vector3.zero);
		// A skinned mesh keeps its one bind pose; a small part under the scaled one keeps its size.
		scaled.GetComponent<MeshFilter>().sharedMesh.bindposes = new Matrix4x4[1];
		var part = EffectsScene.MeshObject("Part", scaled.transform, EffectsScene.Grid(2), road, new Vector3(1, 0, 1));
		scaled.transform.localScale = new Vector3(2, 1, 3);
		var small = EffectsScene.MeshObject("Small", root.transform, EffectsScene.Grid(2), road, Vector3.zero);
		DynamicBatching.Batch(root);

		Assert.Null(big.GetComponent<MeshFilter>());
		Assert.Null(big.GetComponent<MeshRenderer>());
		// With each segment held to 3 to 180 vertices, the 15-by-15 grid must be cut into several
		// children that together still carry its 15 × 15 × 2 = 450 triangles.
		Assert.True(big.transform.childCount > 1);
		int triangles = 0;
		foreach (Transform segment in big.transform)
		{
			Mesh m = segment.GetComponent<MeshFilter>().sharedMesh;
			Assert.InRange(m.vertexCount, 3, 180);
			Assert.Same(road, segment.GetComponent<MeshRenderer>().sharedMaterial);
			Vector3[] v = m.vertices;
			int[] t = m.triangles;
			// Every triangle of the grid is half a unit quad.
			for (int i = 0; i < t.Length; i += 3)
				Assert.Equal(1f, Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude, 4);
			triangles += t.Length / 3;
		}
		Assert.Equal(15 * 15 * 2, triangles);
		Near(Vector3.one, scaled.transform.localScale);
		Mesh baked = scaled.transform.Find("DynamicBatching0").GetComponent<MeshFilter>().sharedMesh;
		// Under scale (2, 1, 3) only the grid point (2, 0, 2) maps to (4, 0, 6), so the scale must
		// now live in the vertices while localScale reads one.
		Assert.Contains(new Vector3(4, 0, 6), baked.vertices);
		Assert.Single(baked.bindposes);
		// The part's local (1, 0, 1) scaled by (2, 1, 3) is (2, 0, 3), so it keeps its world
		// place, and its own mesh, now in a child, holds the same scaled corner.
		Near(new Vector3(2, 0, 3), part.transform.localPosition);
		Assert.Contains(new Vector3(4, 0, 6), part.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh.vertices);
		Assert.NotNull(small.GetComponent<MeshFilter>());
		Assert.Equal(0, small.transform.childCount);
	}

	[Fact]
	public void StaticBatchingMergesMeshesThatShareAMaterial()
	{
		GameHost.NewWorld();
		var root = new GameObject("Level");
		var road = Mat("Road");
		var a = EffectsScene.MeshObject("A", root.transform, EffectsScene.Grid(1), road, Vector3.zero);
		var b = EffectsScene.MeshObject("B", root.transform, EffectsScene.Grid(1), road, new Vector3(10, 0, 0));
		var kept = EffectsScene.MeshObject("Kept", root.transform, EffectsScene.Grid(1), road, Vector3.zero);
		kept.AddComponent<StaticBatchingIgnore>();
		EffectsScene.MeshObject("C", root.transform, EffectsScene.Grid(1), Mat("Grass"), Vector3.zero);
		StaticBatching.Batch(root);

		Mesh merged = root.transform.Find("StaticBatching Road").GetComponent<MeshFilter>().sharedMesh;
		// Kept has StaticBatchingIgnore and C has another material, so only A and B merge, and 8
		// vertices means 4 for each one-cell grid.
		Assert.Equal(8, merged.vertexCount);
		// B's corner (1, 0, 1) moved by its (10, 0, 0) offset; B's triangles then follow A's with
		// indices shifted by A's 4 vertices, so 0, 2, 1 becomes 4, 6, 5.
		Assert.Contains(new Vector3(11, 0, 1), merged.vertices);
		Assert.Equal(new[] { 0, 2, 1, 1, 2, 3, 4, 6, 5, 5, 6, 7 }, merged.triangles);
		Assert.False(a.renderer.enabled || b.renderer.enabled);
		Assert.True(kept.renderer.enabled);
		Assert.NotNull(root.transform.Find("StaticBatching Grass"));

		// With the grid, parts in different cells stay apart; small meshes are left as they are.
		var props = new GameObject("Props");
		var storage = new GameObject("Storage");
		EffectsScene.MeshObject("Near", props.transform, EffectsScene.Grid(2), road, Vector3.zero);
		EffectsScene.MeshObject("Far", props.transform, EffectsScene.Grid(2), road, new Vector3(150, 0, 0));
		var tiny = EffectsScene.MeshObject("Tiny", props.transform, EffectsScene.Grid(1), road, Vector3.zero);
		// Tiny's one-cell grid has 4 vertices, under minVertexCount 5; Near and Far sit 150 units
		// apart, so storage gets one merged child for each.
		new StaticBatchingItem { withGrid = true, minVertexCount = 5 }.Batch(props, storage.transform);
		Assert.Equal(2, storage.transform.childCount);
		Assert.True(tiny.renderer.enabled);
	}

	[Fact]
	public void BallBouncesAndSquashesAndRollStabilizerPushesUpright()
	{
		GameHost.NewWorld();
		var ball = new GameObject("Ball");
		var stretch = ball.AddComponent<MegaStretch>();
		var modifier = ball.AddComponent<MegaModifyObject>();
		var bounce = ball.AddComponent<BallBounce>();
		float squash = 0;
		bool squashed = false;
		int landed = 0;
		// Stops once the ball rises above 0.1 after its bounce, or after 1000 frames of 0.02 s, so
		// a ball that never bounces fails the assert below instead of hanging.
		for (int i = 0; i < 1000 && !(bounce.vel > 0 && bounce.py > 0.1f); i++)
		{
			Host.Frame(0.02f);
			if (landed == 0 && bounce.py < 0)
				landed = i + 1;
			Assert.True(ball.transform.position.y >= 0);
			// The modifier stays on for one frame after the squash ends.
			Assert.Equal(stretch.amount < 0 || squashed, modifier.enabled);
			squashed = stretch.amount < 0;
			squash = Mathf.Min(squash, stretch.amount);
		}
		Assert.True(bounce.vel > 0 && squash < -0.05f, "bounced " + bounce.vel + ", squash " + squash);
		// A fall of 1 m under gravity takes 0.45 s.
		Assert.InRange(landed * 0.02f, 0.44f, 0.5f);
		Assert.Equal(0f, stretch.amount);
		Assert.False(modifier.enabled);
		Assert.Equal(bounce.py, ball.transform.position.y);

		var tilted = new GameObject("Car").AddComponent<Rigidbody>();
		tilted.gameObject.AddComponent<RollStabilizer>();
		tilted.transform.rotation = Quaternion.Euler(0, 0, 30);
		var spinning = new GameObject("Car").AddComponent<Rigidbody>();
		spinning.gameObject.AddComponent<RollStabilizer>();
		spinning.angularVelocity = new Vector3(0, 0, 2);
		Host.Frame(0.02f);
		// Tilted 30° about z, the car gets a negative z spin back toward upright; the one spinning
		// at 2 about z is slowed.
		Assert.True(tilted.angularVelocity.z < 0);
		Assert.True(spinning.angularVelocity.z < 2);
	}

	[Fact]
	public void FollowersAndParticlesRunWhileTheGameIsPaused()
	{
		GameHost.NewWorld();
		var car = new GameObject("Car");
		car.transform.position = new Vector3(0, 2, 0);
		var shadow = new GameObject("Shadow").AddComponent<ShadowBob>();
		shadow.transform.parent = car.transform;
		shadow.transform.localPosition = new Vector3(0, -1, 1);
		var place = new GameObject("Seat").AddComponent<LocalPositionSet>();
		place.transform.parent = car.transform;
		place.LocalPosition = new Vector3(1, 2, 3);
		place.onUpdate = true;
		var garage = new GameObject("GarageCar");
		var garageShadow = new GameObject("Shadow").AddComponent<GarageShadowBob>();
		garageShadow.transform.parent = garage.transform;
		garageShadow.transform.localPosition = new Vector3(0, -1, 0);
		var wheel = new GameObject("Wheel").AddComponent<RotateSimple>();
		wheel.axis = new Vector3(0, 90, 0);
		var sparks = new GameObject("Sparks").AddComponent<RealTimeParticleSystem>();
		sparks.particles = sparks.gameObject.AddComponent<ParticleSystem>();
		// With timeScale 0 the stub's Time.Advance gives deltaTime 0 and only unscaled time moves,
		// so the 30 frames of 0.02 s are 0.6 s for unscaled updates: 0.6 s of particles and 90° ×
		// 0.6 = 54° of wheel turn.
		Time.timeScale = 0;
		Host.Frame(0.02f);
		car.transform.position = new Vector3(5, 3, 0);
		car.transform.rotation = Quaternion.Euler(0, 90, 90);
		garage.transform.rotation = Quaternion.Euler(0, 0, 20);
		place.transform.localPosition = Vector3.zero;
		Host.Frames(29, 0.02f);

		// The car's point (0, -1, 1) turned by Euler (0, 90, 90) and moved by (5, 3, 0) is (6, 3,
		// -1); the shadow keeps that x and z but sits at 0.1, and its up runs along the car's
		// forward, which that rotation points to +x.
		Near(new Vector3(6, 0.1f, -1), shadow.transform.position);
		Near(Vector3.right, shadow.transform.up);
		Near(Vector3.down, shadow.transform.forward);
		// The seat was moved to zero after the first frame; onUpdate puts LocalPosition back every
		// frame.
		Near(new Vector3(1, 2, 3), place.transform.localPosition);
		// (0, -1, 0) turned 20° about z is (sin 20°, -cos 20°) = (0.34202, -0.93969); the garage
		// shadow keeps that x, sits at 0.03 and stays unrotated.
		Near(new Vector3(0.34202f, 0.03f, 0), garageShadow.transform.position);
		Assert.True(garageShadow.transform.rotation == Quaternion.identity);
		Assert.Equal(54f, wheel.transform.eulerAngles.y, 2);
		Assert.True(sparks.particles.isPlaying);
		Assert.Equal(0.6f, sparks.particles.time, 4);
	}

	[Fact]
	public void WetRoadMirrorAndUvFollowTheirCurvesAndReflectionStopsWhenWettest()
	{
		GameHost.NewWorld();
		var road = Mat("Road");
		var fx = new GameObject("Reflection").AddComponent<ReflectionFx>();
		fx.reflectionCamera = new GameObject("ReflectionCamera").AddComponent<Camera>();
		var wet = new GameObject("Weather").AddComponent<WetRoadManaget>();
		wet.fxCamera = fx;
		wet.mats = new[] { road };
		wet.wetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1), new Keyframe(2, 0));
		var mirror = EffectsScene.MeshObject("Mirror", null, new Mesh(), road, Vector3.zero).AddComponent<mirrorDistortion>();
		mirror.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		mirror.delay = 0.5f;
		var screen = EffectsScene.MeshObject("Screen", null, new Mesh(), road, Vector3.zero).AddComponent<uvScaler>();
		screen.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f));

		Host.Frames(4, 0.25f);
		// After 4 × 0.25 = 1 s the wet curve is at its peak of 1, where the reflection camera is
		// off.
		Assert.False(fx.reflectionCamera.enabled);
		Assert.Equal(1f, road.GetFloat("_WetPower"), 4);
		Assert.Equal(0f, road.GetFloat("_ReflAmount"), 4);
		Assert.Equal(1f, mirror.renderer.material.GetFloat("_NomralMix"), 4);
		Near(new Vector2(0.5f, 0.5f), screen.renderer.material.mainTextureScale);
		// The offset (1 - 0.5) / 2 = 0.25 keeps the halved texture centred.
		Near(new Vector2(0.25f, 0.25f), screen.renderer.material.mainTextureOffset);

		Host.Frames(2, 0.25f);
		Assert.True(fx.reflectionCamera.enabled);
		Assert.Equal(0.7f, road.GetFloat("_WetPower"), 4);
		Assert.Equal(0.25f, road.GetFloat("_Sky_power"), 4);
		Assert.Equal(1f, mirror.renderer.material.GetFloat("_NomralMix"), 4);
		Near(new Vector2(0.875f, 0.875f), screen.renderer.material.mainTextureScale);
		Assert.Equal(0f, road.GetFloat("_NomralMix"));

		Host.Frames(2, 0.25f);
		Assert.Equal(0.2f, road.GetFloat("_WetPower"), 4);
		Assert.Equal(0.25f, mirror.renderer.material.GetFloat("_NomralMix"), 4);
	}

	[Fact]
	public void ViewportCameraTakesTheRectBetweenItsMarkers()
	{
		GameHost.NewWorld();
		var main = new GameObject("MainCamera").AddComponent<Camera>();
		main.fieldOfView = 90;
		main.tag = "MainCamera";
		float aspect = (float)Screen.width / Screen.height;
		var viewport = new GameObject("MapCamera").AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("TopLeft").transform;
		// At depth 1 a 90° vertical field of view spans y from -1 to 1 and x from -aspect to
		// aspect, so markers at ±0.5 and ±aspect/2 cover the middle half: rect (0.25, 0.25, 0.5,
		// 0.5).
		viewport.topLeft.position = new Vector3(-aspect / 2, 0.5f, 1);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(aspect / 2, -0.5f, 1);
		viewport.fullSize = 4;
		Host.Frame();

		Rect rect = viewport.camera.rect;
		Near(new Vector3(0.25f, 0.25f, 0), new Vector3(rect.x, rect.y, 0));
		Near(new Vector3(0.5f, 0.5f, 0), new Vector3(rect.width, rect.height, 0));
		Assert.Equal(2f, viewport.camera.orthographicSize, 4);
	}

	[Fact]
	public void BrakeHintShowsOnceAtTheSecondStartAndFadesOutAndCrashTextureReachesGamePlay()
	{
		GameHost.NewWorld();
		var hints = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			hints[i] = new GameObject("UseBrakes").AddComponent<UISprite>();
			hints[i].gameObject.SetActive(false);
			var notification = new GameObject("Hud").AddComponent<UseBrakeNotification>();
			notification.useBrakes = hints[i];
			notification.appearTime = 1;
			// Each pass adds one notification and runs one frame, so the three hints stand for
			// three starts in order.
			Host.Frame(0.02f);
		}
		Assert.False(hints[0].gameObject.activeSelf);
		Assert.False(hints[2].gameObject.activeSelf);
		Assert.True(hints[1].gameObject.activeSelf);
		Assert.InRange(hints[1].alpha, 0.9f, 0.99f);
		Host.Frames(50, 0.02f);
		Assert.False(hints[1].gameObject.activeSelf);
		// 50 frames of 0.02 s is 1 s, the appearTime, after which the hint is hidden and fully
		// transparent.
		Assert.Equal(0f, hints[1].alpha, 4);

		var gamePlay = new GameObject("GamePlay");
		gamePlay.SetActive(false);
		gamePlay.AddComponent<GamePlayManager>().enabled = false;
		// The manager is added while GamePlay is inactive and is disabled before activation; after
		// one frame the glass must still reach GamePlayManager.instance.
		gamePlay.SetActive(true);
		var glass = new GameObject("Glass").AddComponent<UITexture>();
		glass.gameObject.AddComponent<CrashTexture>();
		Host.Frame();
		Assert.Same(glass, GamePlayManager.instance.glassTexture);
	}
}
