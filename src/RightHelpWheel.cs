/*
 * Tutorial variant of RightWheel with the same leftward rolling and pose snapping. It stops itself
 * flat at the halfway point of its fifth step instead of rolling on. It has no stick-collision
 * game over.
 */
using UnityEngine;

public class RightHelpWheel : Wheel
{
    protected float mz;
    

    protected override void SetNextPoint()
    {
        mrotateReferencePoint.x -= m_sideLength;        
    }
    protected override void SetSpeed()
    {
        base.SetSpeed();
        mrotateSpeed = m_rotateAngle / m_rotateTime;
    }

    protected override void SetPositionAndAngle()
    {
        mtransform.position = mrotateReferencePoint + new Vector3(m_sideLength / 2, m_sideLength / 2, 0);
        mtransform.RotateAround(mrotateReferencePoint, Vector3.forward, m_rotateAngle / 2);
    }

    protected override void CheckAngle(float rotateNum)
    {
        Vector3 position = new Vector3(0,0,0);
        position.z = 90 * rotateNum % 360;
        mtransform.eulerAngles = position;
        if (rotateNum - (int)rotateNum > 0.1f)
        {
            position.x = mrotateReferencePoint.x;
            position.z = mrotateReferencePoint.z;
            position.y = mrotateReferencePoint.y + Mathf.Sqrt(Mathf.Pow(m_sideLength / 2, 2) * 2);
        }
        else
        {
            position.x = mrotateReferencePoint.x + m_sideLength / 2;
            position.y = mrotateReferencePoint.y + m_sideLength /2;
            position.z= mrotateReferencePoint.z;
        }
        mtransform.localPosition = position;
        // Exact float equality works here: the half-step call passes mrotateNum + 1, a whole
        // number (4 + 1 = 5), while full-step calls pass x.5 values and never match.
        if (rotateNum == 5)
        {
            StopRotate();
        }
    }
}
