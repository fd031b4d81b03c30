/*
 * Records a flip direction and, when arrowObj is set, turns it about the z axis by (direction − 2)
 * × 90 plus a random offset in [-5, 5]. Direction 3 gives about 90.
 */
using System;
using System.IO.IsolatedStorage;
using LitJson;
using UnityEngine;

public class rsqGameCircleEndFlip : rsqGameCircleEndable
{
    private int m_flipDirection;

    public void SetFlipData(int flipDirection)
    {
        m_flipDirection = flipDirection;
        float rotateAngle = (m_flipDirection - 2) * 90;
        rotateAngle += (UnityEngine.Random.value - 0.5f) * 10;

        if (arrowObj != null) {
            arrowObj.SetAngle(rotateAngle, Vector3.forward);
        }
    }
}
