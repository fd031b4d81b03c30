using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiSync_Master_Renew : rsqUnity
{
}
