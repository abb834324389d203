/*
 * After its camera renders, draws the video material as screen-space quads with immediate-mode GL,
 * unless ArucoCamera.useOrthographicVideoPlane is set.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class OrthoVideoPlaneGL : MonoBehaviour {
	public Material videoMaterial;
	public float videoDepth = 1.0f;	
	
	[DllImport ("CVUnproject")]
	private static extern void ArucoWrapper_DrawUnityVideoPlane();
	
	void DrawQuad(float pos, float size)
	{
		GL.Begin(GL.QUADS);
		GL.TexCoord2(0, 1);
		GL.Vertex3(pos,			pos,			videoDepth);
		GL.TexCoord2(1, 1);
		GL.Vertex3(pos + size,	pos,			videoDepth);
		GL.TexCoord2(1, 0);
		GL.Vertex3(pos + size,	pos + size,		videoDepth);
		GL.TexCoord2(0, 0);
		GL.Vertex3(pos,			pos + size,		videoDepth);
		GL.End();		
	}
	
	void OnPostRender()
	{
		if(ArucoCamera.useOrthographicVideoPlane)
			return;
		
		GL.PushMatrix();
		// LoadOrtho maps 0 to 1 across the viewport, so DrawQuad(0, 1) covers the full view.
		GL.LoadOrtho();
		
		// Both quads are drawn once for each shader pass of the material.
		for(int pass = 0; pass < videoMaterial.passCount; pass++) {
			videoMaterial.SetPass(pass);
			DrawQuad(2, 0.2f);
			DrawQuad(0, 1);
			
			// Resets GL state between passes.
			GL.InvalidateState();
		}		
		GL.PopMatrix();
	}
}
