using UnityEngine;

//------------------------------------------------------------------------------
public class scnMultiSelectMusic_List : rsqSlidable
{
}
