/*
 * Wheel that rolls to the right, turning clockwise around a pivot that moves in +x. It ends the
 * game when it rolls past its fifth step or is hit by a stick, and adds score when stopped. It
 * also decides when the next wheel spawns: at level 5 or below, when it drops after step 4. Above
 * level 5, after a random step from 2 to 4; a step other than 4 spawns at the other position
 * unless that position already has a wheel. It pauses the game when the manager loses focus or the
 * app pauses.
 */
using UnityEngine;
public class LeftWheel : Wheel 
{
    public float m_zaddlenght;
    private float mCreatWheelNum = 4;
    protected override void CheckFoucse()
    {
        if (!GameManager.manager.m_foucse)
        {
            GameManager.manager.PauseGame();
        }
    }
    void OnApplicationPause() 
    {
        GameManager.manager.PauseGame();
    }
    protected override void SetNextPoint() 
    {
        // Once five steps have completed, the next halfway point ends the game, because the wheel
        // was not stopped in time.
        mrotateReferencePoint.x += m_sideLength;

        if (mrotateNum >= 5)
        {
            OpenOverUI();
        }
       
    }
    protected override void SetSpeed()
    {
        base.SetSpeed();
        // A negative speed turns it clockwise. For example, 90° over 0.5 s gives -180° per second.
        mrotateSpeed = -m_rotateAngle / m_rotateTime;
    }
    protected override void SetPositionAndAngle()
    {
        mtransform.position = mrotateReferencePoint + new Vector3(-m_sideLength / 2, m_sideLength / 2, 0);
        mtransform.RotateAround(mrotateReferencePoint, Vector3.forward, - m_rotateAngle / 2);
        if (GameManager.manager.m_currentLevel <= 5)
        {
            mCreatWheelNum = 4;
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so this gives 2, 3 or 4.
            mCreatWheelNum = Random.Range(2, 5);
        }
    }

    protected override void CheckAngle(float rotateNum)
    {
        Vector3 position = new Vector3(0,0,0);
        // The % binds before the subtraction: rotateNum 1.5 gives 135, so z is 225, the mirror of
        // RightWheel's angle.
        position.z = 360 - 90 * rotateNum % 360;
        mtransform.eulerAngles = position;
        // Half steps (x.5) leave the wheel balanced on a corner with its centre s/√2 above the
        // pivot, e.g. 1.414 for a side of 2. Whole steps leave it flat, with its centre half a
        // side left of and above the pivot.
        if (rotateNum - (int)rotateNum > 0.1f)
        {
            position.x = mrotateReferencePoint.x;
            position.z = mrotateReferencePoint.z;
            position.y = mrotateReferencePoint.y + Mathf.Sqrt(Mathf.Pow(m_sideLength / 2, 2) * 2);
        }
        else
        {
            position.x = mrotateReferencePoint.x - m_sideLength / 2;
            position.y = mrotateReferencePoint.y + m_sideLength / 2;
            position.z = mrotateReferencePoint.z;
        }
        mtransform.localPosition = position;
    }
    private void OpenOverUI() 
    {
        GameManager.manager.GameOver();
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (collision.gameObject.tag.Equals("stick"))
        {
            GameManager.manager.OpenShowsCollider(mposition);
            OpenOverUI();
        }
    }
    protected override void OpenGravity()
    {
        // Spawns the next wheel when this one drops at step 4, but only while the spawn step is
        // still 4.
        if (mrotateNum == 4 && mCreatWheelNum == mrotateNum)
        {
            GameManager.manager.CreateWheel();
        }
        base.OpenGravity();
    }

    protected override void ResetData()
    {
        base.ResetData();
        // Runs after the pause that follows step mCreatWheelNum. If the other position is already
        // taken, resetting to 4 leaves spawning to OpenGravity.
        if (mrotateNum == mCreatWheelNum && mCreatWheelNum != 4)
        {
            if (CreatGameObject.creator.GetAnthorShowIsHaveWheel(mposition))
            {
                mCreatWheelNum = 4;
                return;
            }
            GameManager.manager.CreateWheelAtAnthorePosition();
        }
    }

	public override void StopRotate()
	{
		base.StopRotate();
		Vector3 pos = mtransform.position;
	    // After the base snap, shifts the wheel along z by m_zaddlenght, then scores the hit.
	    pos.z += m_zaddlenght;
	    mtransform.position = pos;
	    GameManager.manager.AddScore();
	}
}
