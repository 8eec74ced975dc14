/*
 * Tracks what lies under a digging spot through 2D collision and trigger callbacks, sorting
 * touched objects into soils, holes, dug items and anything else that blocks digging. Soils use
 * the same priority tiers as the feet sensor, and currentSoils holds those tied for top priority.
 * CanDig picks one of them at random into CurrentSoil and checks blockers in a fixed order.
 * GetItemsFromDig then collects buried items belonging to that chosen soil, and DigHole asks the
 * current level to spawn a hole here.
 */
using UnityEngine;
using System.Collections.Generic;


public class HoleSensor : MonoBehaviour {
	public Soil CurrentSoil;
	List<Soil> soils = new List<Soil>();
	List<Hole> holes = new List<Hole>();
	List<DugItem> dugItems = new List<DugItem>();
	List<GameObject> nonDiggableObjects = new List<GameObject>();
	List<Soil> currentSoils = new List<Soil>();

	/// <summary>
	/// Same tier rule as the feet sensor: a higher priority replaces currentSoils, an equal one
	/// joins it, and a lower one is only kept in soils.
	/// </summary>
	void AddSoil(Soil soil){
		soils.Add(soil);
		if(currentSoils.Count == 0){
			currentSoils.Add(soil);
		}else{
			if(soil.Priority >= currentSoils[0].Priority){
				if(soil.Priority > currentSoils[0].Priority)
					currentSoils.Clear();
				currentSoils.Add(soil);
			}
		}
	}
	void RemoveSoil(Soil soil){
		soils.Remove(soil);
		if(currentSoils.Contains(soil)){
			currentSoils.Remove(soil);
			if(currentSoils.Count == 0 && soils.Count > 0){
				currentSoils.Add(soils[0]);
				for(int i = 1; i < soils.Count; i++){
					if(soils[i].Priority > currentSoils[0].Priority){
						currentSoils.Clear();
						currentSoils.Add(soils[i]);
					}else if(soils[i].Priority == currentSoils[0].Priority){
						currentSoils.Add(soils[i]);
					}
				}
			}
		}
	}
	
	void OnEnterCollider(GameObject collGameObject){
		// Player and IgnoreDig objects are never tracked, so they can never block digging.
		if(collGameObject.tag == "Player" || collGameObject.tag == "IgnoreDig") return;
		if(collGameObject.tag == "Hole"){
			holes.Add(collGameObject.GetComponent<Hole>());
		}else if(collGameObject.tag == "DugItem"){
			dugItems.Add(collGameObject.GetComponent<DugItem>());
		}else if(collGameObject.tag == "Soil"){
			Soil soil = collGameObject.GetComponent<Soil>();
			if(!soil.IgnoreForDig){
				AddSoil(soil);
			}
		}else{
			// Any object with another tag blocks digging until it leaves.
			nonDiggableObjects.Add(collGameObject);
		}
	}
	void OnExitCollider(GameObject collGameObject){
		if(collGameObject.tag == "Player" || collGameObject.tag == "IgnoreDig") return;
		if(collGameObject.tag == "Hole"){
			holes.Remove(collGameObject.GetComponent<Hole>());
		}else if(collGameObject.tag == "DugItem"){
			dugItems.Remove(collGameObject.GetComponent<DugItem>());
		}else if(collGameObject.tag == "Soil"){
			RemoveSoil(collGameObject.GetComponent<Soil>());
		}else{
			nonDiggableObjects.Remove(collGameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		OnEnterCollider(collision.gameObject);
	}
	void OnCollisionExit2D(Collision2D collision){
		OnExitCollider(collision.gameObject);
	}
	void OnTriggerEnter2D(Collider2D collider){
		OnEnterCollider(collider.gameObject);
	}
	void OnTriggerExit2D(Collider2D collider){
		OnExitCollider(collider.gameObject);
	}

	public void RemoveDugItem(DugItem dugItem){
		dugItems.Remove(dugItem);
	}

	public void ChooseSoil(){
		if(currentSoils.Count == 0) return;
		// Random.Range with int bounds excludes the upper bound, so every soil in the tier can be
		// picked. When the tier is empty, CurrentSoil keeps its previous value.
		CurrentSoil = currentSoils[Random.Range(0, currentSoils.Count)];
	}

	public CanDigCode CanDig(){
		ChooseSoil();
		// The checks run in order and the first failing reason is returned. For example, a hole
		// and a blocking object together report HoleInWay.
		if(soils.Count == 0) return CanDigCode.NoSoil;
		if(holes.Count != 0) return CanDigCode.HoleInWay;
		if(nonDiggableObjects.Count != 0) return CanDigCode.NonDiggableObjectInWay;
		if(!CurrentSoil.CanDig()) return CanDigCode.DontHaveRequiredItem;
		if(CurrentSoil.Undiggable) return CanDigCode.Undiggable;
		return CanDigCode.Yes;
	}

	public void DigHole(){
		// Picks its own random soil from the top tier, which may differ from CurrentSoil. The tier
		// must not be empty here.
		string holePrefabPath = currentSoils[Random.Range(0, currentSoils.Count)].GetHolePrefabPath();
		GameManager.Inst().CurrentLevel.AddHole(holePrefabPath, transform.position);
	}

	public List<ItemCollected> GetItemsFromDig(){
		List<ItemCollected> itemCollecteds = new List<ItemCollected>();
		for(int i = 0; i < dugItems.Count; i++){
			DugItem item = dugItems[i];
			// Only items buried in the soil chosen by the last ChooseSoil are collected.
			if(item.ParentSoil == CurrentSoil){
				itemCollecteds.Add(item.Dig());
				CurrentSoil.RemoveDugItem(item);
				// i is stepped back after each match so the same position is read again. This
				// keeps the next entry from being skipped if the matched item has left dugItems.
				i--;
			}
		}
		return itemCollecteds;
	}
}
