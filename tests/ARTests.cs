/*
 * xUnit scene tests for the AR view. In the first test, an ArucoCamera object with colouring areas
 * passes each captured page to ColouringManager while the view is open, and writes it to disk when
 * the view closes. The second test checks that the video plane is not drawn when the orthographic
 * flag is set. Each test builds its objects with the SceneTest helpers, activates the root, steps
 * the scene with Run and then asserts.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class ARTests : SceneTest
{
	/// <summary>
	/// Adds a camera that renders into a 4x4 texture, plus an OrthoVideoPlaneGL on the same parent.
	/// The tests read pixel (2, 2) of that texture to tell whether the video plane was drawn.
	/// </summary>
	Camera VideoCamera(GameObject parent)
	{
		Camera video = Add<Camera>(parent);
		video.targetTexture = new RenderTexture(4, 4, 0);
		Add<OrthoVideoPlaneGL>(parent).videoMaterial = Mat();
		return video;
	}

	[Fact]
	public void CameraFeedsItsColouringAreasLiveAndSavesThemWhenTheARViewCloses()
	{
		GameObject root = Root();
		Managers(root);
		GameObject colouring = Obj("Colouring", root);
		ColouringAppStateManager state = Add<ColouringAppStateManager>(colouring);
		GameObject colouringPanel = Obj("Panel", colouring);
		GameObject ar = Obj("AR", root);
		Add<ArucoCamera>(ar);
		ColouringArea cat = Add<ColouringArea>(Obj("CatPage", ar));
		cat.pictureId = P.Cat;
		cat.boardId = 0;
		// The ball area gets no boardId, and the asserts below expect no coloured picture and no
		// saved file for Ball.
		Add<ColouringArea>(Obj("BallPage", ar)).pictureId = P.Ball;
		Camera video = VideoCamera(ar);
		root.SetActive(true);
		Run();
		Assert.Same(cat.capturedTexturePage, ColouringManager.Instance.GetColouredPicture(P.Cat));
		Assert.Null(ColouringManager.Instance.GetColouredPicture(P.Ball));
		// While the view is open, the captured texture is handed to the manager as the same
		// object, but nothing is on disk yet.
		Assert.False(File.Exists(ColouringManager.GetPictureFileName(P.Cat)));
		Assert.NotEqual(Color.clear, video.targetTexture.GetPixel(2, 2));

		state.Transition_Colouring_To_AR();
		Assert.False(colouringPanel.activeSelf);
		// Deactivating the AR object is the step that makes the Cat file appear.
		ar.SetActive(false);
		Assert.True(File.Exists(ColouringManager.GetPictureFileName(P.Cat)));
		Assert.False(File.Exists(ColouringManager.GetPictureFileName(P.Ball)));
		state.Transition_AR_To_Colouring();
		Assert.True(colouringPanel.activeSelf);
	}

	[Fact]
	public void VideoPlaneIsNotDrawnWhenTheOrthographicPlaneIsUsed()
	{
		// This is a static flag, set before the camera object is built. With it set, the texture
		// centre stays clear, the opposite of the first test's assert.
		ArucoCamera.useOrthographicVideoPlane = true;
		Camera video = VideoCamera(Obj("Video"));
		Run();
		Assert.Equal(Color.clear, video.targetTexture.GetPixel(2, 2));
	}
}
