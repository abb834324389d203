/*
 * Scene tests for several components. They cover the lab tube buttons, objects kept or removed per
 * platform, mesh UVs, the viewport rect and the camera field of view, and the tween demos that
 * move and tint cubes through GUI buttons. Each test builds its objects, steps time with Run, then
 * checks positions, enabled flags or colours. Cube and PressGUI are helpers shared by the tween
 * tests.
 */
using UnityEngine;
using Xunit;
using static ColouringScene;

public class LabAndDemoTests : SceneTest
{
	[Fact]
	public void TubeButtonPlaysItsTubeAndAllButtonsAreOffWhileItFlows()
	{
		GameObject root = Root();
		UICamera(root);
		GameObject lab = Obj("Lab", root);
		LabControl control = Add<LabControl>(lab);
		// Each tube gets a Flow clip that lasts 1 second.
		control.tubeAnimations = new[] { Anim(Obj("Tube0", lab), "Flow", 1), Anim(Obj("Tube1", lab), "Flow", 1) };
		var buttons = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Button i is placed at x = i - 0.5, so the first is at -0.5 and the second at 0.5.
			buttons[i] = Button("TubeButton" + i, lab, i - 0.5f, -0.5f);
			Add<UIButton>(buttons[i]);
			Add<PlayTubeAnim>(buttons[i]).tubeIndex = i;
		}
		root.SetActive(true);
		Run();
		// This taps the second button, so tube 1 flows.
		TapUI(0.5f, -0.5f);
		Assert.True(control.tubeAnimations[1].isPlaying);
		Run();
		// One frame after a flow starts, both buttons' colliders are off.
		Assert.False(buttons[0].collider.enabled || buttons[1].collider.enabled);
		// A tap on the disabled first button starts nothing.
		TapUI(-0.5f, -0.5f);
		Assert.False(control.tubeAnimations[0].isPlaying);
		// Once the 1-second clip has run, both colliders are enabled again.
		Run(1);
		Assert.True(buttons[0].collider.enabled && buttons[1].collider.enabled);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, false, false, true)]
	[InlineData(RuntimePlatform.OSXPlayer, true, false, true)]
	[InlineData(RuntimePlatform.Android, false, true, false)]
	public void PlatformObjectsAreKeptOnlyWhereTheyBelong(RuntimePlatform platform, bool macKept, bool androidKept, bool notAndroidKept)
	{
		Application.platform = platform;
		GameObject mac = Obj("MacOnly"), android = Obj("AndroidOnly"), notAndroid = Obj("NotOnAndroid");
		Add<DestroyObjectExceptOnMac>(mac);
		Add<PerPlatformObjectDestroyer>(android).supportedPlatform = RuntimePlatform.Android;
		PerPlatformObjectDestroyer inverted = Add<PerPlatformObjectDestroyer>(notAndroid);
		inverted.supportedPlatform = RuntimePlatform.Android;
		inverted.invert = true;
		Run();
		// The bool array uses each GameObject's bool conversion, which is false once the object is
		// destroyed.
		Assert.Equal(new[] { macKept, androidKept, notAndroidKept }, new bool[] { mac, android, notAndroid });
	}

	[Fact]
	public void MeshUVsViewportAndFieldOfViewAreSetUp()
	{
		GameObject root = Root();
		MainCamera(root);
		GameObject skin = Obj("Skin", root);
		var shared = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 2, 4), new Vector3(0, 1, 2) } };
		Add<MeshFilter>(skin).sharedMesh = shared;
		SkinnedMeshRenderer smr = Add<SkinnedMeshRenderer>(skin);
		Add<ObjectLinearMeshUVs>(skin);
		UIViewport viewport = Add<UIViewport>(Obj("Viewport", root));
		Add<Camera>(viewport.gameObject);
		// The corners are at x and z of plus and minus 2.5. The asserts expect a rect covering
		// 0.25 to 0.75 of the view on both axes, and an orthographic size of 1 with fullSize 2.
		viewport.topLeft = Obj("TopLeft", root, -2.5f, 0, 2.5f).transform;
		viewport.bottomRight = Obj("BottomRight", root, 2.5f, 0, -2.5f).transform;
		viewport.fullSize = 2;
		Camera narrow = Add<Camera>(Obj("Narrow", root));
		Add<SetCameraFov>(narrow.gameObject);
		root.SetActive(true);
		Run();
		Mesh mesh = skin.GetComponent<MeshFilter>().mesh;
		// All three vertices lie on one line. The expected UVs run from (1, 1.03) at the origin to
		// (0, 0.03) at (0, 2, 4), and the middle vertex falls halfway at (0.5, 0.53).
		Vector2[] uvs = { new Vector2(1, 1.03f), new Vector2(0, 0.03f), new Vector2(0.5f, 0.53f) };
		for (int i = 0; i < 3; i++) Assert.True((uvs[i] - mesh.uv[i]).magnitude < 1e-5f);
		Assert.Same(mesh, smr.sharedMesh);
		// The shared mesh gets no UVs. The component works on the instance from mesh, and that
		// instance is also what the skinned renderer ends up holding.
		Assert.Empty(shared.uv);
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), viewport.camera.rect);
		Assert.Equal(1f, viewport.camera.orthographicSize);
		Assert.Equal(0.02f, narrow.fieldOfView);
	}

	GameObject Cube(GameObject root, float x)
	{
		GameObject cube = Obj("Cube", root, x);
		Renderer(cube);
		return cube;
	}

	/// <summary>
	/// Converts a GUI position, with y measured down from the top, into a screen position with y
	/// up.
	/// </summary>
	static void PressGUI(float x, float y) { Tap(new Vector3(x, Screen.height - y)); }

	[Fact]
	public void SimpleTweenMovesAndTintsTheCubeUntilPaused()
	{
		GameObject root = Root();
		GameObject cube = Cube(root, 0);
		Add<SimpleTween>(root).cube = cube.transform;
		root.SetActive(true);
		Run(2.1f);
		// After 2.1 s the cube has gone from the origin to (4.5, 2, 0) and its red channel has
		// reached 0.5.
		Assert.True(Vector3.Distance(new Vector3(4.5f, 2, 0), cube.transform.position) < 0.01f);
		Assert.Equal(0.5f, cube.renderer.material.color.r, 3);
		// GUI point (50, 65) is the pause button, and the cube then holds its position for a
		// further second.
		PressGUI(50, 65);
		Vector3 paused = cube.transform.position;
		Run(1);
		Assert.Equal(paused, cube.transform.position);
	}

	[Fact]
	public void ChainMovesCubesInTurnAndFlowOverlapsThemAfterPlay()
	{
		GameObject root = Root();
		GameObject[] chained = { Cube(root, 0), Cube(root, 5) }, flowing = { Cube(root, 10), Cube(root, 15) };
		Add<TweenChainGUI>(Obj("Chain", root)).cubes = new[] { chained[0].transform, chained[1].transform };
		Add<TweenFlowGUI>(Obj("Flow", root)).cubes = new[] { flowing[0].transform, flowing[1].transform };
		root.SetActive(true);
		Run(1);
		Assert.Equal(0f, chained[0].transform.position.y);
		// GUI point (50, 25) starts both demos. After 0.3 s the first chained cube is above 4
		// while the second is still at 0, but both flowing cubes have already moved.
		PressGUI(50, 25);
		Run(0.3f);
		Assert.True(chained[0].transform.position.y > 4 && chained[1].transform.position.y == 0);
		Assert.True(flowing[0].transform.position.y > 4 && flowing[1].transform.position.y > 0);
		Run(1);
		// A second later the chain has moved on to its second cube.
		Assert.True(chained[1].transform.position.y > 0);
	}
}
