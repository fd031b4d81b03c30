using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiSetting_Master : rsqUnity
{
}
