using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiSync_Master : rsqUnity
{
}
