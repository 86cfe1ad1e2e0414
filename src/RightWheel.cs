/*
 * Wheel that rolls left, turning counterclockwise around a pivot that moves one side length in -x
 * at each halfway point. When flat, its centre sits half a side right of the pivot. A stick hit
 * opens the collider display for its position and ends the game, before the base stop logic runs.
 */
using UnityEngine;


public class RightWheel : Wheel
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
        // Example: rotateNum 1.5 gives z 135, and rotateNum 5 gives 90 because 450 wraps at 360.
        position.z = 90 * rotateNum % 360;
        mtransform.eulerAngles = position;
        // x.5 values give the corner-balanced pose, with the centre s/√2 above the pivot; whole
        // values give the flat pose.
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
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("stick"))
        {              
            GameManager.manager.OpenShowsCollider(mposition);
            GameManager.manager.GameOver();
        }
        base.OnCollisionEnter(collision);
    }
}
