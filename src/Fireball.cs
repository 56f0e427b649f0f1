using UnityEngine;

public class Fireball : MonoBehaviour
{
    public float damage;
    public float speed = 20f;
    public Transform target;

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        if ((transform.position - target.position).sqrMagnitude < 0.01f)
        {
            target.GetComponent<BotController>().HealthCurrent -= damage;
            Destroy(gameObject);
        }
    }
}
