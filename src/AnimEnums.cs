/// <summary>
/// Names the two animation axes, X and Y, valued 0 and 1.
/// </summary>
public enum AnimAxis
{
	X,
	Y
}
