// Stand-ins for the analytics and ad services: they print the event or the placement and do
// nothing else.
using UnityEngine;

public class LANRIDORFlurry
{
    public static LANRIDORFlurry Instance = new LANRIDORFlurry();
    public void pSetEventKeyVal(string key, string value) => Debug.Log("Analytics: " + key + " = " + value);
    public void pSetEventStr(string name) => Debug.Log("Analytics: " + name);
}

public class GBNHZshow
{
    public static GBNHZshow Instance = new GBNHZshow();
    public void Show(string placement) => Debug.Log("Ad: " + placement);
}
