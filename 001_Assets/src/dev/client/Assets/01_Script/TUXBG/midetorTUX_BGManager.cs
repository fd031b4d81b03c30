/// <summary>
/// Both Unity callbacks are empty, so this component has no per-frame effect.
/// </summary>
public class midetorTUX_BGManager : UnityEngine.MonoBehaviour
{	
	// Use this for initialization
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
