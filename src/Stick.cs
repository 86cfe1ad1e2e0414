/*
 * A stick the player launches with a tap. If the first or second position's wheel is in its hit
 * window, the stick becomes a trigger, snaps to that position's z, pushes the wheel off with it
 * and plays effects. Otherwise it gets a z impulse and falls under gravity, and its first hit on a
 * wheel plays the error sound. Every launch schedules the next stick, and a stick leaving the
 * camera view destroys itself.
 */
using UnityEngine;

public class Stick : MonoBehaviour {
    private Rigidbody mrigidbody;
    private BoxCollider mcollider;
	private Vector3 touchDown;
    private Transform mtransform;
    private bool mcheckisover;

    private bool mcheckCollision = true;
    public Vector3 m_velocity;
    public Vector3 m_flyVelocity;
    public float m_force;
    public float m_moveTime;
    /// <summary>
    /// Delay before the next stick is created after a launch.
    /// </summary>
    private float mstickWaitTime = 0.11f;
    /// <summary>
    /// Snap z values: index 0 for the first position, index 1 for the second.
    /// </summary>
    public float[] m_corectPositionzs;
    /// <summary>
    /// Indexed by the scene id, so there must be one particle object per scene.
    /// </summary>
    public GameObject[] m_particles;

    public bool CheckIsOver
    {
        get 
        {
            return mcheckisover;
        }
        set 
        {
            mcheckisover = value;
        }
    }
    void Start() 
    {
        mrigidbody = GetComponent<Rigidbody>();
        mcollider = GetComponent<BoxCollider>();
        mtransform = transform;
        MeshRenderer mesh = GetComponent<MeshRenderer>();
        mesh.materials[0].mainTexture = Scene.m_inst.GetMaterialTexture();
        if (GameManager.manager.m_gameIsHelp)
        {
            // In help mode the stick starts already marked as fired, so Update ignores taps until
            // CheckIsOver is reset.
            mcheckisover = true;
        }
        CreatGameObject.creator.SetStickShadowOn();
    }
    void Update()
    {
        // A tap counts only at normal time scale (not paused), before this stick has fired, and
        // when the pointer is not flagged as over a button.
        if (Time.timeScale == 1 && !mcheckisover && Input.GetMouseButtonDown(0) && !GameManager.manager.pointerOnButton)
        {
            AddForce();
            mcheckisover = true;
        }
    }
    public void OffGravity(Transform parent) 
    {
        mrigidbody.useGravity = false;
        mrigidbody.velocity = new Vector3(0, 0, 0);
        mtransform.parent = parent;
    }
    public void AddForce() 
    {
        // The next stick is queued on every launch, hit or miss.
        Invoke("CreateStick",mstickWaitTime); 
        // These flags are true only during a wheel's fifth step: Wheel.ResetData sets them and
        // Update clears them when that step ends. If both are set, the first position wins.
        if (GameManager.manager.m_position1IsCorrect || GameManager.manager.m_position2IsCorrect)
        {
            Vector3 position = mtransform.position;
            // As a trigger the stick raises no OnCollisionEnter, so the miss handling below never
            // runs for a hit.
            mcollider.isTrigger = true;
            if (GameManager.manager.m_position1IsCorrect)
            {
                position.z = m_corectPositionzs[0];
                CreatGameObject.creator.StopWheel1AndGaveVelocity(m_velocity, m_moveTime, this);
                mtransform.position = position;
                StartFly();
            }
            else 
            {
                // For the second position the stick moves at once, but snapping and pushing the
                // wheel wait 0.07 s.
                mrigidbody.velocity = m_flyVelocity;
                CreatGameObject.creator.StopWheel2();
                Invoke("Wheel2StartFly",0.07f);
               
            }
        }
        else 
        {
            // Miss: a single impulse along z, with gravity turned on.
            mrigidbody.AddForce(0, 0, m_force, ForceMode.Impulse);
            mrigidbody.useGravity = true;
        }
       
    }
    private void CreateStick() 
    {
        CreatGameObject.creator.CreateStick();  
    }
    private void StartFly()
    {
        mrigidbody.velocity = m_velocity;
        // Gravity returns after m_moveTime, the same time passed to the wheel along with the
        // velocity.
        Invoke("OpenGravity", m_moveTime);  
        AudioMgr.Inst.PlayCorrectAdudio();       
        int index = Scene.m_inst.GetSceneId();
        // The current scene's effect shows for 0.2 s.
        m_particles[index].SetActive(true);
        Invoke("OffEffects", 0.2f);
    }
    private void Wheel2StartFly() 
    {
        Vector3 postion = mtransform.position;
        postion.z = m_corectPositionzs[1];
        mtransform.position = postion;
        CreatGameObject.creator.GaveWheel2Velocity(m_velocity, m_moveTime, this);
        StartFly();
    }
    private void OffEffects() 
    {
        int index = Scene.m_inst.GetSceneId();
        m_particles[index].SetActive(false);
    }
    private void OpenGravity() 
    {
        mrigidbody.useGravity = true;
    }
    void OnCollisionEnter(Collision collision)
    {
        // Only the first wheel contact counts: it plays the error sound, enables gravity and turns
        // off further handling.
        if (mcheckCollision)
        {
            if (collision.gameObject.tag.Equals("leftwheel"))
            {
                AudioMgr.Inst.PlayErrorAdudio();
                mrigidbody.useGravity = true;
                mcheckCollision = false;
            }
            if (collision.gameObject.tag.Equals("rightwheel"))
            {
                AudioMgr.Inst.PlayErrorAdudio();
                mrigidbody.useGravity = true;
                mcheckCollision = false;
            }
        }
    }

    void OnBecameInvisible() 
    {
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        // Start's materials read made this renderer's own copies; they go with the stick.
        foreach (Material material in GetComponent<MeshRenderer>().materials)
        {
            Destroy(material);
        }
    }
}
