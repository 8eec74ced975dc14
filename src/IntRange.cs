/// <summary>
/// Integer range whose Random returns from min up to max minus one, or min when they are equal.
/// </summary>
[System.Serializable]
public class IntRange
{
	public IntRange() { min = max = 0; }
	public IntRange(int min, int max) { this.min = min; this.max = max; }
	
    public int min;
    public int max;
	
	public int Random() {
	   return UnityEngine.Random.Range(min, max);
	}
}
