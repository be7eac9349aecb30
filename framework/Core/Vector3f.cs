/// <summary>
/// Serializable float vector of the logic side.
/// </summary>
public struct Vector3f
{
    public static readonly Vector3f zero = new Vector3f(0, 0, 0);

    public float x;
    public float y;
    public float z;

    public Vector3f(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}
