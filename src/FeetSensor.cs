/*
 * Tracks which Soil objects the feet touch through 2D collision and trigger callbacks, and reports
 * the soil type of the highest-priority one through OnSoilUnderFeetChangeHandler. soils holds
 * every touched soil. currentSoils holds only the soils tied for top priority, and the event
 * reports the first of them, or SoilType.None when there are none.
 */
using UnityEngine;
using System.Collections.Generic;

public class FeetSensor: MonoBehaviour{
	List<Soil> soils = new List<Soil>();
	List<Soil> currentSoils = new List<Soil>();

	public event SoilUnderFeetChangeHandler OnSoilUnderFeetChangeHandler;

	/// <summary>
	/// Reports currentSoils[0]'s type, so among tied soils the earliest one added wins.
	/// </summary>
	void SendSoilChangeEvent(){
		if(OnSoilUnderFeetChangeHandler != null){
			if(currentSoils.Count == 0){
				OnSoilUnderFeetChangeHandler(SoilType.None);
			}else{
				OnSoilUnderFeetChangeHandler(currentSoils[0].soilType);
			}
		}
	}

	/// <summary>
	/// A higher priority replaces the current tier, an equal priority joins it, and a lower one is
	/// only kept in soils. For example, priorities 1 then 3 give [3], another 3 gives [3,3], and a
	/// 2 is not added.
	/// </summary>
	void AddSoil(Soil soil){
		soils.Add(soil);
		if(currentSoils.Count == 0){
			currentSoils.Add(soil);
			SendSoilChangeEvent();
		}else{
			if(soil.Priority >= currentSoils[0].Priority){
				if(soil.Priority > currentSoils[0].Priority)
					currentSoils.Clear();
				currentSoils.Add(soil);
				SendSoilChangeEvent();
			}
		}
	}
	void RemoveSoil(Soil soil){
		// List.Remove drops only the first match, so a soil added by both a collision and a
		// trigger stays until both callbacks exit.
		soils.Remove(soil);
		// Removing a soil outside the top tier changes nothing that is reported. When the tier
		// empties, it is rebuilt by scanning all remaining soils for the highest priority.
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
			SendSoilChangeEvent();
		}
	}

	void OnEnterCollider(GameObject collGameObject){
		if(collGameObject.tag != "Soil") return;
		Soil soil = collGameObject.GetComponent<Soil>();
		if(!soil.IgnoreForSound){
			AddSoil(soil);
		}
	}
	void OnExitCollider(GameObject collGameObject){
		if(collGameObject.tag != "Soil") return;
		RemoveSoil(collGameObject.GetComponent<Soil>());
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
}
