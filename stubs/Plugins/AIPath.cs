// Replacement for the A* Pathfinding Project's AIPath: walks its object straight to the target, with
// no path graph.
using UnityEngine;

public class AIPath : MonoBehaviour
{
	public Transform target;
	public bool canSearch = true;
	public bool canMove = true;
	public float speed = 3;

	void Update()
	{
		if (canMove && target != null)
			transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
	}
}
