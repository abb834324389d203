/*
 * Lets the player garden on this object's collider with the mouse. Each frame a ray from the main
 * camera through the pointer is tested against that collider, and on a hit the highlight moves to
 * the hit point and shows red over a butterfly, blue otherwise. The mode picked in OnGUI decides
 * what happens: Plant spawns an effect and a random flower per click, while Water and Fertilize,
 * while held, grow nearby ScaleSpawnObjects and spawn rate-limited effects. Everything spawned is
 * parented to this object's parent.
 */
using UnityEngine;

public class PlantFlowersScript : MonoBehaviour {
	public GameObject spawnEffect;
	public GameObject[] flowerPrefabs;
	public GameObject rainEffectPrefab;
	public GameObject fertilizerEffectPrefab;
	float rainSpawnCooldown = 0;
	public float flowerScale = 0.2f;
	public float timeBetweenRainSpawns = 0.2f;
	
	public GameObject highlightObject;
	private Transform redHighlight;
	private Transform blueHighlight;
	public AIPath catAI;
	
	public enum GardeningMode {
		Plant,
		Water,
		Fertilize
	}
	
	/// <summary>
	/// Must stay in the same order as GardeningMode, because OnGUI casts the selected index
	/// straight to the enum.
	/// </summary>
	string[] interactionStrings =
		new string[]{"Plant", "Water", "Fertilize"};
	public GardeningMode currentInteraction;
	
	// Use this for initialization
	void Start () {
		blueHighlight = highlightObject.transform.Find("shell_circle_blue");
		redHighlight = highlightObject.transform.Find("shell_circle_red");
	}
	
	void OnGUI() {
		Rect interactionRect = new Rect(10, 458, 200, 300);
			currentInteraction =
				(GardeningMode)GUI.SelectionGrid(
					interactionRect,
					(int)currentInteraction,
					interactionStrings,
					1);
	}
			
	// Update is called once per frame
	void Update () {
	
		// Nothing runs while there is no main camera.
		if(!Camera.main) return;
		
		Ray pointerRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit plantPosHit;
		if(collider.Raycast(pointerRay, out plantPosHit, float.PositiveInfinity)) {
			// Lifts the highlight just off the surface at the hit point.
			highlightObject.transform.position = plantPosHit.point + Vector3.up * 0.01f;

			RaycastHit butterflyHit;
			// This ray is tested against every collider, so the nearest hit may be the ground
			// itself, which shows the blue highlight.
			bool butterflyDetected = Physics.Raycast(pointerRay, out butterflyHit, float.PositiveInfinity);
			if(butterflyDetected) {
				ButterflyController bc = butterflyHit.collider.GetComponent<ButterflyController>();
				
				redHighlight.gameObject.active = bc != null;
				blueHighlight.gameObject.active = bc == null;				
			}
			
			if(currentInteraction == GardeningMode.Plant) {
				if(Input.GetMouseButtonDown(0))
				{
					GameObject spawnEffectInstance = Instantiate(spawnEffect, plantPosHit.point, Quaternion.identity) as GameObject;
					spawnEffectInstance.transform.parent = transform.parent;
							
					// The upper bound is exclusive, so any prefab index from 0 to Length - 1 can
					// be picked; flowerPrefabs needs at least one entry.
					int prefabToSpawn = Random.Range(0, flowerPrefabs.Length);
					GameObject flower = Instantiate(flowerPrefabs[prefabToSpawn], plantPosHit.point, Quaternion.identity) as GameObject;
					flower.transform.parent = transform.parent;
					
					// Local identity makes the flower match the parent's orientation rather than
					// the world axes.
					flower.transform.localRotation = Quaternion.identity;
				}
			} else if(currentInteraction == GardeningMode.Water || currentInteraction == GardeningMode.Fertilize) {
				// The cooldown keeps counting down while the button is up, so the first frame of a
				// new press spawns an effect at once.
				rainSpawnCooldown -= Time.deltaTime;
				if(Input.GetMouseButton(0))
				{
					// Every ScaleSpawnObject within 0.5 units of the hit point gets Grow on each
					// frame the button is held.
					Collider[] cols = Physics.OverlapSphere(plantPosHit.point, 0.5f);
					foreach(Collider col in cols) {
						ScaleSpawnObject sso = col.GetComponent<ScaleSpawnObject>();
						if(sso != null) {
							sso.Grow();
						}
					}
					
					// With timeBetweenRainSpawns at 0.2 and 60 frames per second, an effect spawns
					// about every 12 frames.
					if(rainSpawnCooldown <= 0f) {
						GameObject rainPrefab = currentInteraction == GardeningMode.Water ?
							rainEffectPrefab :
								fertilizerEffectPrefab;
						GameObject rain = Instantiate(rainPrefab, plantPosHit.point, Quaternion.identity) as GameObject;
						rain.transform.parent = transform.parent;
						
						rain.transform.localRotation = Quaternion.identity;
						
						rainSpawnCooldown = timeBetweenRainSpawns;
					}
				}
			}
		}
	}
}
