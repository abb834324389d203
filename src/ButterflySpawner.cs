/*
 * Spawns copies of spawnThis near this object, either on a timer when spawnBasedOnTime is set or
 * from an on-screen button.
 */
using UnityEngine;

public class ButterflySpawner : MonoBehaviour {
	
	float lastSpawnTime;
	public bool spawnBasedOnTime;
	public float delayBetweenSpawns = 5.0f;
	public GameObject spawnThis;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!spawnBasedOnTime)
			return;
		
		if(Time.time > lastSpawnTime + delayBetweenSpawns) {
			SpawnObject();	
		}
	}
	
	void SpawnObject() {
		Vector3 dest = Random.insideUnitSphere * 5;
		// Zeroing y flattens the random sphere point onto a level disc of radius 5 around the
		// spawner.
		dest.y = 0;
		GameObject go = Instantiate(spawnThis, transform.position + dest, Quaternion.identity) as GameObject;
		go.transform.parent = transform.parent;
		lastSpawnTime = Time.time;
	}
	
	void OnGUI() {
		if(GUI.Button(new Rect(100, 10, 100, 100), "Butterfly"))
			SpawnObject();
	}
}
