using UnityEngine;

public class rsqTUX_NormalGroup : rsqTUX_GroupBase
{
#if (UNITY_EDITOR)
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "TUX_Group_Non.png", true);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawIcon(transform.position, "TUX_Group_Sel.png", true);
    }
#endif
}
