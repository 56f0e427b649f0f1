using UnityEngine;

public partial class demoParticleControl
{
    public Vector3 startPosition, startRotation;
    public float shootSpeed;
    public bool shootsTarget;
}
