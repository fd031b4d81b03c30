/// <summary>
/// Song categories, where NUM is 3, the count of categories before it.
/// </summary>
public enum SONG_CATEGORY
{
	CLASSIC = 0, 
	POP,
	OST,
	NUM,
}
