/// <summary>
/// Null is explicitly 0, so Geometry through unknown take values 1 to 4.
/// </summary>
public enum type
{
	Null = 0,
	Geometry,
	bone,
	skinGeometry,
	unknown
}
