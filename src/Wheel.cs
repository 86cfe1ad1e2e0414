/*
 * Rolls a square body over its corners in timed steps around a pivot. SetFirstPointAndPauseTime
 * sets the pivot, pause table and shadow, picks the step time from the level, places the body
 * balanced on a corner and schedules the first ResetData, which starts a step. Update then rotates
 * the body each frame. Halfway through a step it moves the pivot and snaps the pose; at the step's
 * end it counts the step, snaps again and schedules the next ResetData after that step's pause.
 * During the fifth step it raises the manager flag Stick reads, and hits, stops or drops end the
 * rolling.
 */
using UnityEngine;

public abstract class Wheel : MonoBehaviour {
    /// <summary>
    /// Point the body turns around; subclasses move it one side length per step in SetNextPoint.
    /// </summary>
    protected Vector3 mrotateReferencePoint;
    protected float mrotateSpeed;
    protected Transform mtransform;
    /// <summary>
    /// Number of completed steps; it indexes mpauseTime and drives the step-4 and step-10 rules.
    /// </summary>
    protected int mrotateNum;
    protected float m_rotateTime;
    protected Rigidbody mrigidbody;
    protected float mrotateElapsedTime;
    /// <summary>
    /// Pause after each step, indexed by the step count just reached. It needs an entry for every
    /// count up to the last step reached.
    /// </summary>
    private float[] mpauseTime;
    /// <summary>
    /// True while a step is turning.
    /// </summary>
    private bool checkTotal;
    /// <summary>
    /// True until that step's halfway snap has run.
    /// </summary>
    private bool checkHalf;
    private BoxCollider mcollider;
    private Stick mstick;
    /// <summary>
    /// 0 selects the first position's manager flag; any other value selects the second.
    /// </summary>
    protected int mposition;
    private Transform mShadow;
    private Vector3 mShadowPosition;
    private bool mPositionIsOnShows = true;
    public bool MPositionIsOnShows
    {
        get { return mPositionIsOnShows; }
    }
    public int MPosition
    {
        set { mposition = value; }
    }
    /// <summary>
    /// Step times by level band, so six entries are needed: levels 1–5, 6–10, 11–15, 16–20, 21–25
    /// and above 25.
    /// </summary>
    public float[] m_rotateTimes;
    public float m_sideLength;
    public float m_rotateAngle;
    public float m_corectPositiony;
    public float m_corectPositionx;
    private float mHalfRotateTime;
    protected float mzoffset;
    protected float mangleZ;
    protected float mHalfRotateAngle;
    /// <summary>
    /// Added to mrotateNum for CheckAngle: x.5 gives the corner-balanced pose at a step's end, x+1
    /// gives the flat pose at halfway.
    /// </summary>
    private float mstartRotateNum = 0.5f;
    private float mHalfRotateNum = 1;
    /// <summary>
    /// Step count at which rolling stops and the body drops.
    /// </summary>
    protected int mEndRotateNum = 10;
    protected abstract void SetNextPoint();
    protected float mcircleAngle = 360;
    protected float mreferenceAngle = 270;
    protected abstract void SetPositionAndAngle();        
    protected abstract void CheckAngle(float rotateNum);
	void Awake()
	{
        mtransform = transform;
		mrigidbody = GetComponent<Rigidbody>();
		mcollider = GetComponent<BoxCollider>();
        mHalfRotateAngle = m_rotateAngle / 2;
	}
    void Start() 
    {
        MeshRenderer mesh = GetComponent<MeshRenderer>();
        mesh.materials[0].mainTexture = Scene.m_inst.GetMaterialTexture();
    }
    void Update()
    {
        CheckFoucse();
        if (checkTotal)
        {
            // Example: 90° over 0.5 s is 180° per second; the snaps at halfway and at the end
            // correct any frame drift.
            mtransform.RotateAround(mrotateReferencePoint, Vector3.forward, mrotateSpeed * Time.deltaTime);
            mrotateElapsedTime +=Time.deltaTime;
            if (mrotateElapsedTime  >= m_rotateTime)
            {                
                // At the step's end, counting, snapping to the corner pose and clearing the flag
                // close the hit window. The next step waits for ResetData.
                mrotateNum++;                
                CheckAngle(mrotateNum + mstartRotateNum);
                checkTotal = false;
                if (mposition == 0)
                {
                    GameManager.manager.m_position1IsCorrect = false;
                }
                else
                {
                    GameManager.manager.m_position2IsCorrect = false;
                }
                Invoke("ResetData", mpauseTime[mrotateNum]);
            }
            // Halfway, the body lies flat, so the pivot moves to the next corner before the second
            // half turns around it.
            if (checkHalf && mrotateElapsedTime >= mHalfRotateTime)
            {                
                // At step 10 the pivot move is skipped and rolling stops.
                if (mrotateNum == mEndRotateNum)
                {
                    checkTotal = false;
                    return;
                }
                SetNextPoint();
                CheckAngle(mrotateNum + mHalfRotateNum);                
                checkHalf = false;                
            }
        }
        // Runs every frame, even when not rolling, so the shadow keeps following x.
        SetShadowPosition();
    }
    protected virtual void CheckFoucse() 
    {
    }
    protected virtual void ResetData() 
    {
        // Starts the next step; the counter still holds the number of steps completed before it.
        checkTotal = true;
        checkHalf = true;        
        mrotateElapsedTime = 0 ;
        // Starting the fifth step (four done) opens the hit window Stick checks; Update closes it
        // when this step ends.
        if (mrotateNum == 4)
        {
            if (mposition == 0)
            {
                GameManager.manager.m_position1IsCorrect = true;
            }
            else 
            {
                GameManager.manager.m_position2IsCorrect = true;
            }
        }            
        else if (mrotateNum == mEndRotateNum)
        {
            // After ten steps the body falls instead, and the halfway check then stops rolling
            // without moving the pivot.
            mrigidbody.useGravity = true;
        }
       
    }
    
    /// <summary>
    /// Landing on a conveyor stops the fall and parents the body, and any stick attached through
    /// SetVelocity, to the conveyor.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("conveyor"))
        {
            mrigidbody.useGravity = false;
            mrigidbody.velocity = new Vector3(0, 0, 0);
            mtransform.parent = other.transform;
            if (mstick != null)
            {
                mstick.OffGravity(other.transform);
            }
        }
    }
    void OnDestroy() 
    {
        if(mShadow != null)
        {
            Destroy(mShadow.gameObject);
        }
        // Renderer.materials returns per-renderer copies, which Start created, so they are
        // destroyed with the body.
        foreach (Material material in GetComponent<MeshRenderer>().materials)
        {
            Destroy(material);
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // A stick or left-wheel hit ends rolling: the queued step is cancelled and the body falls.
        if (collision. gameObject.tag.Equals("stick") || collision.gameObject.tag.Equals("leftwheel"))
        {
            if (mShadow != null)
            {
                Destroy(mShadow.gameObject);
            }
            mrotateSpeed = 0;
            checkTotal = false;
            CancelInvoke("ResetData");
            mrigidbody.useGravity = true;
        }
    }
    
    public void SetFirstPointAndPauseTime(Vector3 point, float[] time, Transform shadow)
    {
        mShadow = shadow;
        mrotateReferencePoint = point;
        mpauseTime = time;
        SetSpeed();
        SetPositionAndAngle();
        // mrotateNum is still 0 here, so the first step starts after mpauseTime[0].
        Invoke("ResetData", mpauseTime[mrotateNum]);
    }
    protected virtual void SetSpeed()
    {
        // Example: level 12 uses m_rotateTimes[2], and level 30 uses [5].
        if (GameManager.manager.m_currentLevel <= 5)
        {
            m_rotateTime = m_rotateTimes[0];
        }
        else if (GameManager.manager.m_currentLevel <= 10)
        {
            m_rotateTime = m_rotateTimes[1];
        }
        else if (GameManager.manager.m_currentLevel <= 15)
        {
            m_rotateTime = m_rotateTimes[2];
        }
        else if (GameManager.manager.m_currentLevel <= 20)
        {
            m_rotateTime = m_rotateTimes[3];
        }
        else if (GameManager.manager.m_currentLevel <= 25)
        {
            m_rotateTime = m_rotateTimes[4];
        }
        else
        {
            m_rotateTime = m_rotateTimes[5];
            
        }
        mHalfRotateTime = m_rotateTime / 2;       
    }
    public virtual void SetVelocity(Vector3 velocity, float movetime, Stick stick)
    {
        // Closes this position's hit window as soon as the wheel is pushed off.
        if (mposition == 0)
        {
            GameManager.manager.m_position1IsCorrect = false;
        }
        else
        {
            GameManager.manager.m_position2IsCorrect = false;   
        }
        mPositionIsOnShows = false;   
        mstick = stick;
        mrigidbody.velocity = velocity;
        mcollider.isTrigger = true;
        // The drop after movetime goes through the overridable OpenGravity, so LeftWheel can spawn
        // the next wheel there.
        Invoke("OpenGravity",movetime);
    }
    public virtual void StopRotate()
    {
        // Cancelling the queued step keeps the body parked at the correct x and y with no
        // rotation.
        CancelInvoke("ResetData");
        Vector3 position = mtransform.position;
        position.y = m_corectPositiony;
        position.x = m_corectPositionx;
        mtransform.position = position;
        mtransform.eulerAngles = new Vector3(0,0,0);
        mrotateSpeed = 0;
        checkTotal = false;
        if(mShadow != null)
        {
            Destroy(mShadow.gameObject);
        }
    }
    void OnBecameInvisible() 
    {
        Destroy(gameObject);
    }
    private void SetShadowPosition() 
    {
        if (mShadow != null)
        {
            mShadowPosition = mShadow.localPosition;
            // Only x follows the body; the shadow's y and z stay where they are.
            mShadowPosition.x = mtransform.localPosition.x;
            mShadow.localPosition = mShadowPosition;
        }
    }
    /// <summary>
    /// Stops rolling, removes the shadow and lets the body fall; SetVelocity schedules this as its
    /// drop.
    /// </summary>
    protected virtual void OpenGravity() 
    {
        if (mShadow != null)
        {
            Destroy(mShadow .gameObject);
        }     
        mrotateSpeed = 0;
        checkTotal = false;        
        mrigidbody.useGravity = true;
    }
}
