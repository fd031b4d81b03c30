using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiExchangeMusic_Master : rsqUnity
{
}
