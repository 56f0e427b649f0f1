public partial class cameraMove
{
    public float rSpeed, mSpeed, X, Y;
}
