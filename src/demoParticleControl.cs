/*
 * Places the object at a fixed start height on Start, then, while shootsTarget is set, slides it
 * along world z at shootSpeed units per second.
 */
using System;
using UnityEngine;

[Serializable]
public partial class demoParticleControl : MonoBehaviour
{
    public demoParticleControl()
    {
        startPosition = new Vector3(0, 0.1f, 0);
        startRotation = new Vector3(0, 0, 0);
        shootSpeed = 12f;
    }

    public void Start()
    {
        transform.position = startPosition;
    }

    public void Update()
    {
        if (shootsTarget)
        {
            var newPos = transform.position;
            // Position is a struct returned by value, so z is changed on a copy and assigned back.
            newPos.z += shootSpeed * Time.deltaTime;
            transform.position = newPos;
        }
    }
}
