using System.Collections.Generic;
using UnityEngine;

public class BotSpawnPoint : MonoBehaviour
{
    public static List<GameObject> allBots = new List<GameObject>();
    public GameObject botPrefab;

    private void Start()
    {
        allBots.Add(Instantiate(botPrefab, transform.position, transform.rotation));
    }
}
