using UnityEngine;

public class BotController : MonoBehaviour
{
    public float HealthCurrent = 100f;
}
