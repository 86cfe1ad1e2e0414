/*
 * A Wheel variant that rolls the opposite way while stepping along +x for the help sequence. It
 * places itself half a side left of its pivot and half a side up, and sets its angle and position
 * from the number of quarter turns. It stops after five turns to show the hint and spawns the next
 * help wheel when gravity opens.
 */
using UnityEngine;

public class LeftHelpWheel : Wheel  {

    public float m_zaddlenght;
    protected override void SetNextPoint()
    {
        mrotateReferencePoint.x += m_sideLength;
    }
    protected override void SetSpeed()
    {
        base.SetSpeed();
        // The negative of angle over time; an angle of 90 over 0.5 gives -180.
        mrotateSpeed = -m_rotateAngle / m_rotateTime;
    }

    protected override void SetPositionAndAngle()
    {
        mtransform.position = mrotateReferencePoint + new Vector3(-m_sideLength / 2, m_sideLength / 2, 0);
        mtransform.RotateAround(mrotateReferencePoint, Vector3.forward, -m_rotateAngle / 2);
    }

    protected override void CheckAngle(float rotateNum)
    {
        Vector3 euler = new Vector3(0, 0, 0);
        // rotateNum is multiplied by 90, so it counts quarter turns; 1 gives 270, and 4 gives 360.
        euler.z = 360 - (90 * rotateNum) % 360;
        mtransform.eulerAngles = euler;
        // Mid-turn, the centre sits straight above the pivot at half the diagonal, s/√2, which is
        // 1.41 for side 2; at whole turns it rests half a side left of the pivot and half a side
        // up. The euler variable is reused here as a position.
        if ((rotateNum - (int)rotateNum) > 0.1f)
        {
            euler.x = mrotateReferencePoint.x;

            euler.z = mrotateReferencePoint.z;

            euler.y = mrotateReferencePoint.y + Mathf.Sqrt(Mathf.Pow((m_sideLength / 2), 2) * 2);
        }
        else
        {
            euler.x = mrotateReferencePoint.x - m_sideLength / 2;
            euler.y = mrotateReferencePoint.y + m_sideLength / 2;

            euler.z = mrotateReferencePoint.z;
        }
        mtransform.localPosition = euler;
        // Exact comparison, so only a value of exactly 5 triggers the hint and stops the wheel.
        if (rotateNum == 5f)
        {
            GameManager.manager.GaveHint();
            CreatGameObject.creator.SetStickCanCkeck();
            StopRotate();
        }
    }
    protected override void OpenGravity()
    {
        // The next help wheel is created and the hint is closed before base.OpenGravity runs.
        CreatGameObject.creator.CreateHelpWheel();
        GameManager.manager.CloseHint();
        base.OpenGravity();
    }

    private void MoveToCorrectZ()
    {
        Vector3 vec = mtransform.position;
        vec.z = vec.z + m_zaddlenght;
        mtransform.position = vec;
    }

    public override void SetVelocity(Vector3 velocity, float movetime, Stick stick)
    {
        base.SetVelocity(velocity, movetime, stick);
        // The z offset is added after the base call, and each call adds m_zaddlenght again.
        MoveToCorrectZ();
    }
}
