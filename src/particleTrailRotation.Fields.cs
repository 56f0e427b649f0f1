using UnityEngine;

public partial class particleTrailRotation
{
    public Vector3 rotationSpeed;
    public bool local;
}
