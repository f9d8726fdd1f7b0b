using System;

/// <summary>
/// A tile position on the Adaptability maze grid.
/// </summary>
[Serializable]
public struct Point
{
	public int x;
	public int y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
