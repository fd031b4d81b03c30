using UnityEngine;

//-----------------------------------------------------------------------------------------
public class rsqGameUIMultiDOUBLEGroup : rsqUnity
{    
}
