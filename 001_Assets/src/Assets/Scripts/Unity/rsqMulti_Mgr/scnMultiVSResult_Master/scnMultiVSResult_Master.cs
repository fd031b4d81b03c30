using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiVSResult_Master : rsqUnity
{
}
