/*
 * Inspector data tying a marker id and size to a picture.
 */
using UnityEngine;

public class Marker : MonoBehaviour {
	public ColouringManager.PictureId pictureId;
	public int MarkerId;
	public float size = 1.0f;
}
