/*
 * Scene tests for the garden. They cover the butterfly spawner (by timer and by on-screen button),
 * what a tapped butterfly does, the planting tool's plant, water and fertilise modes, and the kill
 * volume that removes fruit. Prefabs live under assets, the root is activated, time is stepped
 * with Run, and spawned copies are found with Clones.
 */
using UnityEngine;
using Xunit;
using static ColouringScene;

public class GardenTests : SceneTest
{
	[Fact]
	public void ButterfliesSpawnByTimeAndButtonAndATappedOneFliesTurnsRedAndIsChased()
	{
		// Butterflies spawn within 5 of the spawner, well clear of the GUI button.
		Screen.width = Screen.height = 800;
		GameObject root = Root();
		MainCamera(root).orthographicSize = 10;
		Add<FingerGestures>(root);
		GameObject player = Obj("Player", root, 0, 0, -4);
		player.tag = "Player";
		AIPath chaser = Add<AIPath>(player);
		GameObject prefab = Obj("Butterfly", assets);
		Add<SphereCollider>(prefab).radius = 0.3f;
		Add<SteerForTether>(prefab);
		Add<ButterflyController>(prefab);
		GameObject model = Obj("Model", prefab);
		Anim(model, "Fly Medium", 1);
		Renderer(model);
		GameObject garden = Obj("Garden", root);
		ButterflySpawner spawner = Add<ButterflySpawner>(Obj("Spawner", garden));
		spawner.spawnBasedOnTime = true;
		spawner.delayBetweenSpawns = 1;
		spawner.spawnThis = prefab;
		root.SetActive(true);
		// With delayBetweenSpawns at 1, nothing exists at 0.9 s. After 0.35 s more (1.25 s in
		// total) the first clone has appeared, and it is read as index 0.
		Run(0.9f);
		Assert.Empty(Clones<ButterflyController>("Butterfly"));
		Run(0.35f);
		ButterflyController butterfly = Clones<ButterflyController>("Butterfly")[0];
		Assert.Same(garden.transform, butterfly.transform.parent);

		// The tap lands on the clone's own position, where the prefab's sphere collider of radius
		// 0.3 sits.
		TapWorld(butterfly.transform.position);
		Assert.True(butterfly.GetComponentInChildren<Animation>().IsPlaying("Fly Medium"));
		Assert.Same(butterfly.transform, chaser.target);
		Assert.Equal(Color.red, butterfly.GetComponentInChildren<Renderer>().material.color);

		spawner.spawnBasedOnTime = false;
		// (150, height - 60) is a position measured 60 pixels down from the top of the screen. The
		// timer is off, so the second clone can only come from this press.
		Tap(new Vector3(150, Screen.height - 60));
		Assert.Equal(2, Clones<ButterflyController>("Butterfly").Length);
	}

	[Fact]
	public void GardenModesPlantWaterAndFertiliseUnderThePointer()
	{
		Screen.width = Screen.height = 800;
		GameObject root = Root();
		MainCamera(root);
		GameObject garden = Obj("Garden", root);
		GameObject ground = Obj("Ground", garden);
		// The box is 4 units wide, centred on the origin, and 0.1 high, so its top face is at y
		// 0.05.
		Add<BoxCollider>(ground).size = new Vector3(4, 0.1f, 4);
		PlantFlowersScript planting = Add<PlantFlowersScript>(ground);
		planting.highlightObject = Obj("Highlight", root);
		GameObject blue = Obj("shell_circle_blue", planting.highlightObject), red = Obj("shell_circle_red", planting.highlightObject);
		GameObject flower = Obj("Flower", assets);
		Add<SphereCollider>(flower);
		Add<ScaleSpawnObject>(flower);
		Obj("ScaleMesh", flower);
		planting.flowerPrefabs = new[] { flower };
		planting.spawnEffect = Obj("Sparkle", assets);
		planting.rainEffectPrefab = Obj("Rain", assets);
		planting.fertilizerEffectPrefab = Obj("Fertilizer", assets);
		GameObject butterfly = Obj("Butterfly", root, -1.5f, 1, 1.5f);
		Add<SphereCollider>(butterfly).radius = 0.3f;
		Add<ButterflyController>(butterfly);
		root.SetActive(true);
		Run();

		// (1, 0, 1) lies inside the ground box, so tapping its screen point hits the ground.
		Vector3 spot = Camera.main.WorldToScreenPoint(new Vector3(1, 0, 1));
		Tap(spot);
		ScaleSpawnObject planted = Clones<ScaleSpawnObject>("Flower")[0];
		Assert.Same(garden.transform, planted.transform.parent);
		// The flower sits on the box's top face at y 0.05, not at the tapped y of 0.
		Assert.True(Vector3.Distance(new Vector3(1, 0.05f, 1), planted.transform.position) < 0.01f);
		Assert.Single(Clones<Transform>("Sparkle"));
		// Over the ground the blue circle shows and the red one is hidden. Hovering over the
		// butterfly at the end swaps them.
		Assert.True(blue.activeSelf && !red.activeSelf);
		Run(1);
		Transform mesh = planted.transform.Find("ScaleMesh");
		// After one second of growth the ScaleMesh child's x scale is between 0.09 and 0.1.
		Assert.InRange(mesh.localScale.x, 0.09f, 0.1f);

		// This spot is 600 pixels down from the top on the 800-pixel screen, and tapping it
		// selects Water.
		Tap(new Vector3(100, 800 - 600));
		Assert.Equal(PlantFlowersScript.GardeningMode.Water, planting.currentInteraction);
		Press(spot);
		Run(0.3f);
		// Holding the press for 0.3 s in water mode grows the mesh past 0.15 and spawns rain.
		Assert.True(mesh.localScale.x > 0.15f);
		Assert.NotEmpty(Clones<Transform>("Rain"));
		Release(spot);

		// 700 pixels down from the top selects fertilise, and a press then spawns exactly one
		// Fertilizer.
		Tap(new Vector3(100, 800 - 700));
		Press(spot);
		Assert.Single(Clones<Transform>("Fertilizer"));
		Release(spot);
		// Watering and fertilising planted no second flower.
		Assert.Single(Clones<ScaleSpawnObject>("Flower"));

		// Only the pointer moves, with no press, so the highlight colour follows hover alone.
		Input.mousePosition = Camera.main.WorldToScreenPoint(butterfly.transform.position);
		Run();
		Assert.True(red.activeSelf && !blue.activeSelf);
	}

	[Fact]
	public void KillVolumeDestroysOnlyFruit()
	{
		GameObject root = Root();
		GameObject volume = Obj("KillVolume", root, 0, -5, 0);
		Add<BoxCollider>(volume).isTrigger = true;
		Add<FruitKillVolume>(volume);
		GameObject apple = Obj("Apple", root), rock = Obj("Rock", root);
		Add<BoxCollider>(apple);
		Add<Fruit>(apple);
		Add<BoxCollider>(rock);
		root.SetActive(true);
		Run();
		// After the first frame both objects are moved into the trigger at (0, -5, 0). One frame
		// later only the object with Fruit is gone.
		apple.transform.position = rock.transform.position = new Vector3(0, -5, 0);
		Run();
		// These asserts use the GameObject's bool conversion, which is false once the object is
		// destroyed.
		Assert.False(apple);
		Assert.True(rock);
	}
}
