/// <summary>
/// Shape of a falling obstacle, which picks its burst particles.
/// </summary>
public enum FixeObjectType
{
	Circle,
	Triangle
}
