/// <summary>
/// Holds a box (MinX, MinY, MaxX, MaxY), six index fields, and four index and weight slots in
/// arrays. Reset sets coordinates to 0, all indices to -1 and weights to 0.5. CopyTo copies each
/// value into the target's own arrays element by element, so the two objects never share arrays.
/// </summary>
internal sealed class WeightedBounds
{
	public WeightedBounds()
	{
		this.Reset();
	}

	public void Reset()
	{
		this.MinX = (this.MinY = (this.MaxX = (this.MaxY = 0f)));
		this.FirstIndex = -1;
		this.SecondIndex = (this.ThirdIndex = (this.FourthIndex = -1));
		this.FifthIndex = -1;
		this.SixthIndex = -1;
		for (int i = 0; i < 4; i++)
		{
			this.Indices[i] = -1;
			this.Weights[i] = 0.5d;
		}
	}

	public void CopyTo(WeightedBounds target)
	{
		target.MinX = this.MinX;
		target.MaxX = this.MaxX;
		target.MinY = this.MinY;
		target.MaxY = this.MaxY;
		target.FirstIndex = this.FirstIndex;
		target.SecondIndex = this.SecondIndex;
		target.ThirdIndex = this.ThirdIndex;
		target.FourthIndex = this.FourthIndex;
		target.FifthIndex = this.FifthIndex;
		target.SixthIndex = this.SixthIndex;
		for (int i = 0; i < 4; i++)
		{
			target.Indices[i] = this.Indices[i];
			target.Weights[i] = this.Weights[i];
		}
	}

	public int[] Indices = new int[4];

	public double[] Weights = new double[4];

	public float MinX;

	public float MinY;

	public float MaxX;

	public float MaxY;

	public int FirstIndex;

	public int SecondIndex;

	public int ThirdIndex;

	public int FourthIndex;

	public int FifthIndex;

	public int SixthIndex;
}
