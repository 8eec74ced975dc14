/*
 * Manages one level's scene: it finds its Soil objects, scatters required buried items across
 * them, spawns holes from Resources prefabs, places the player on level start, and converts holes
 * and soil states to a LevelInfo and back. A new level runs GenerateNewLevelInfo, which fills
 * Soils if needed, generates items and then takes a snapshot. A saved level is rebuilt with
 * LoadSaveInfo, which relies on Soils being in the same order as at save time.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[System.Serializable]
public class LevelDictionary : UDictionary<THSLevel, Transform>{}
public class LevelLoader : MonoBehaviour{
	public List<Soil> Soils;
	public List<Collider2D> soilColliders;
	public LevelDictionary levelToStartPos = new LevelDictionary();
	/// <summary>
	/// Resources path used when the requested hole prefab cannot be loaded.
	/// </summary>
	string defaultHolePrefabPath = "Prefabs/Holes/DefaultHole";
	List<GameObject> Holes = new List<GameObject>();
	public THSLevel levelEnum = THSLevel.Undefined;

	[Inspect]
	public void GetSoilsInLevel(){
		Soils = new List<Soil>();
		Object[] obs = Object.FindObjectsOfType(typeof(Soil));
		for(int i = 0; i < obs.Length; i++){
			Soils.Add(obs[i] as Soil);
		}
	}

	void Awake(){
		// Forces the tag so this loader can be found by it.
		if(tag != "LevelLoader")
			tag = "LevelLoader";
	}
	
	void Start(){
		GameManager.Inst().OnLevelLoaderStartCalled(this);
	}
	
	public void AddHole(string holePrefabPath, Vector3 pos){
		Object hole = Resources.Load(holePrefabPath);
		// The hole keeps the requested path, not the fallback, so saving and loading repeat the
		// same request.
		if(hole == null) hole = Resources.Load(defaultHolePrefabPath);
		GameObject go = Instantiate(hole as GameObject, pos, Quaternion.identity) as GameObject;
		Hole h = go.GetComponent<Hole>();
		h.prefabPath = holePrefabPath;
		go.transform.parent = transform;
		go.transform.position = pos;
		// Naming the object after the prefab keeps the clone suffix added by Instantiate off its
		// name.
		go.name = hole.name;
		Holes.Add(go);
	}
	
	public void StartLevel(LevelInfo info){
		THSLevel prevLevel = GameManager.Inst().GetPrevLevel();
		// The time travel zone leaves the player where it is. Elsewhere the player goes to the
		// start point keyed by the previous level, or to this loader's position when none is set.
		if(levelEnum != THSLevel.AlternateDimension_TimeTravelZone){
			if(levelToStartPos.ContainsKey(prevLevel)){
				GameManager.Inst().Player.transform.position = levelToStartPos[prevLevel].position;
			}else{
				GameManager.Inst().Player.transform.position = transform.position;
			}
		}
		// The start event is sent here only when no fade is running.
		if(!GameManager.Inst().Fade)
			GameManager.Inst().HandleGameEvent(GameEvent.OnStartLevel, levelEnum, levelEnum.GetType());
	}
	//----------------------------------------------------------------------------

	[Inspect]
	public void ItemGen(){
		if(Soils == null){
			Debug.LogError("No Soils");
			return;
		}

		soilColliders = new List<Collider2D>();
		for(int i = 0; i < Soils.Count; i++){
			soilColliders.Add(Soils[i].GetComponent<Collider2D>());
		}



		for(int i = 0; i < Soils.Count; i++){
			Soil s = Soils[i];
			// Soils without a Generators/ReqItems child get no generated items.
			Transform trans = s.transform.Find("Generators/ReqItems");
			if(trans == null) continue;
			List<SoilGenParams.ReqItemGenParams> reqItems  = trans.GetComponent<SoilGenReqItemAdder>().reqItems();
			for(int j = 0; j < reqItems.Count; j++){
				SoilGenParams.ReqItemGenParams reqItem = reqItems[j];
				int num = reqItem.numOfSpawnRange.Random();
				for(int k = 0; k < num; k++){
					
					// Each spawn weights the item's locations by collider area, so larger areas
					// receive proportionally more items. The areas are recomputed for every spawn.
					float[] subSpawnRange = new float[reqItem.locations.Count];

					float totalSpawnRange = 0.0f;
					for(int l = 0; l < reqItem.locations.Count; l++){
						float locationArea = 0.0f;
						Collider2D coll = reqItem.locations[l].GetComponent<Collider2D>();
						if(coll == null){
							// A location without a collider keeps a weight of zero after the error
							// is logged.
							Debug.LogError("ReqItem["+i+"] at Location["+l+"] \""+reqItem.locations[l].name+"\" does not have collider2D");
						}else{
							if(coll as BoxCollider2D != null){
								var b = coll as BoxCollider2D;
								// Box area uses the collider's size without the transform's scale.
								locationArea = b.size.x * b.size.y;
							}
							if(coll as CircleCollider2D != null){
								var c = coll as CircleCollider2D;
								locationArea = Mathf.PI * c.radius * c.radius;
							}
							if(coll as PolygonCollider2D != null){
								var p = coll as PolygonCollider2D;
								for(int n = 0; n < p.pathCount; n++){
									float area = 0.0f;
									Vector2[] pts = p.GetPath(n);
									for(int m = 0; m < pts.Length; m++){
										// Shoelace formula: each edge to the next point, wrapping
										// back to the first, adds a cross product, and half the
										// absolute sum is the area. For example, the path
										// (0,0),(2,0),(2,2),(0,2) sums to 8, giving an area of 4.
										// Each path is added separately.
										int l2 = (m == pts.Length - 1) ? 0 : m + 1;
										area += pts[m].x * pts[l2].y - pts[l2].x * pts[m].y;
									}
									locationArea += Mathf.Abs(area * 0.5f);
								}
							}
							subSpawnRange[l] = locationArea;
							totalSpawnRange += locationArea;
							
						}
					}
					float rand = Random.Range(0f, totalSpawnRange);
					int selectSpawnRange = 0;
					float counter = 0.0f;
					// Walks the cumulative areas to find where rand falls. The loop stops before
					// the last location, so the last one is taken when no earlier range matches.
					// For example, with areas [4,6] and rand 5, 5 lies outside 0..4, so location 1
					// is chosen.
					for(selectSpawnRange = 0; selectSpawnRange < subSpawnRange.Length - 1; selectSpawnRange++){
						if(rand >= counter && rand <= counter + subSpawnRange[selectSpawnRange]){
							break;
						}
						counter += subSpawnRange[selectSpawnRange];
					}

					Collider2D spawnedCollider = reqItem.locations[selectSpawnRange].GetComponent<Collider2D>();
					
					Vector3 itemSpawnPos = Vector3.zero;
					// Samples the bounding box until the point lies inside the collider itself,
					// which matters for circles and polygons that do not fill their bounds.
					do{
						float x = Random.Range(spawnedCollider.bounds.min.x, spawnedCollider.bounds.max.x);
						float y = Random.Range(spawnedCollider.bounds.min.y, spawnedCollider.bounds.max.y);
						itemSpawnPos = new Vector3(x,y, itemSpawnPos.z);
					}while(!spawnedCollider.OverlapPoint(itemSpawnPos));
					
					int quantity = reqItem.quantityRange.Random();
					s.AddDugItem(reqItem.itemType, quantity, itemSpawnPos);

				}
			}



			if(GameSettings.IsDebugMode){
				Transform gens = s.transform.Find("Generators");
				if(gens != null){
					// Deactivating first hides the generators at once, since Destroy only takes
					// effect at the end of the frame.
					gens.gameObject.SetActive(false);
					Destroy(gens.gameObject);
				}
			}
		}
	}
	
	public LevelInfo GenerateNewLevelInfo(){
		// Logs the error, then searches the scene for soils so that generation can continue.
		if(Soils == null) {
			Debug.LogError("NoSoils in Level " + levelEnum);
			GetSoilsInLevel();
		}
		ItemGen();
		
		LevelInfo info = GetSaveInfo();
		return info;
	}
	
	public void LoadSaveInfo(LevelInfo info){
		// HolePaths and HolePositions are parallel lists matched by index.
		for(int i = 0; i < info.HolePaths.Count; i++){
			AddHole(info.HolePaths[i], info.HolePositions[i]);
		}
		for(int i = 0; i < info.Soils.Count; i++){
			// Save entries are applied to Soils by position, so the soil order must match the
			// order at save time.
			Soils[i].LoadSaveInfo(info.Soils[i]);
		}
	}
	
	public LevelInfo GetSaveInfo(){
		LevelInfo info = new LevelInfo();
		info.HolePaths = new List<string>();
		info.HolePositions = new List<Vector3>();
		for(int i = 0; i < Holes.Count; i++){
			Hole hole = Holes[i].GetComponent<Hole>();
			info.HolePaths.Add(hole.prefabPath);
			info.HolePositions.Add(Holes[i].transform.position);
		}
		info.Soils = new List<SoilSaveInfo>();
		for(int i = 0; i < Soils.Count; i++){
			info.Soils.Add(Soils[i].GetSaveInfo());
		}
		return info;
	}
}
