using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiSetting_Master_Renew : rsqUnity
{
}
