using UnityEngine;

#if UNITY_64
using Steamworks;
#endif

public class THSSteam
{
    const string cloudFileName = "saveOne.dat";

    public THSSteam()
    {

    }

    public bool SaveToCloud()
    {
        return false;
    }

    public SaveData LoadFromCloud()
    {
        return null;
    }

}
