using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on a soil's Generators/ReqItems child and holds the items LevelLoader.ItemGen buries.
/// </summary>
public class SoilGenReqItemAdder : MonoBehaviour {
	public SoilGenParams genParams = new SoilGenParams();

	public List<SoilGenParams.ReqItemGenParams> reqItems(){
		return genParams.reqItems;
	}
}
