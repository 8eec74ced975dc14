using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using AdvancedInspector;

[System.Serializable]
public class SoilGenParams
{
    [System.Serializable]
    public class ReqItemGenParams
    {
        [ReadOnly] public ItemType itemType;
		[ReadOnly] public List<GameObject> locations = new List<GameObject>();
		public IntRange quantityRange = new IntRange(1, 1);
		public IntRange numOfSpawnRange = new IntRange(1, 1);
    }

    public List<ReqItemGenParams> reqItems;
}
