using System;
using UnityEngine;

/**************
Use: Attatch script to the object you want to rotate. Second the Axis in which you want it to rotate

***************/

[Serializable]
public partial class particleTrailRotation : MonoBehaviour
{
    public particleTrailRotation()
    {
        local = true;
    }

    public void Update()
    {
        // rotationSpeed is degrees per second; local uses the object's own axes, otherwise world
        // axes.
        if (local)
            transform.Rotate(rotationSpeed * Time.deltaTime);
        else
            transform.Rotate(rotationSpeed*Time.deltaTime, Space.World);
    }
}
