/*
 * Spawns and tracks the game's wheel pairs and sticks and passes movement commands to the current
 * wheels. Wheels occupy two slots: position 0 at m_References1 and position 1 at m_References2.
 * Each spawn creates a left and a right wheel, each with its own shadow, and records them as that
 * slot's current pair, which later stop, velocity and occupancy calls act on. Every spawned wheel
 * and stick is kept in a list so textures can be swapped and all of them destroyed together. Other
 * code reaches the component through the static creator set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatGameObject : MonoBehaviour
{
	public GameObject leftWheel;

	public GameObject rightWheel;

	public GameObject lefthelpWheel;

	public GameObject righthelpWheel;

	public GameObject m_show1LeftWheelShadow;

	public GameObject m_show1RightWheelShadow;

	public GameObject m_show2LeftWheelShadow;

	public GameObject m_show2RightWheelShadow;

	public GameObject stick;

	public Transform[] m_References1;

	public Transform[] m_References2;

	public Transform stickReference;

	public GameObject m_DecorateStick;

	public GameObject m_StickShadow;

	private float[][] mpauseTimes;

	private List<GameObject> msticks = new List<GameObject>();

	private List<GameObject> mWheels = new List<GameObject>();

	private Wheel mPosition1CurrentLeftWheel;

	private Wheel mPosition1CurrentRightWheel;

	private Wheel mPosition2CurrentLeftWheel;

	private Wheel mPosition2CurrentRightWheel;

	private int mCurrentWheelPosition;

	private Stick mcurrentStick;

	public static CreatGameObject creator;

	private void Awake()
	{
		creator = this;
		// Eight rows of eleven pause times; each row repeats one value ten times, rising from 0.1
		// to 0.26, and ends in 0.1. A spawn picks one row at random and gives that same row to
		// both wheels of the pair.
		mpauseTimes = new float[8][]
		{
			new float[11]
			{
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f,
				0.1f
			},
			new float[11]
			{
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.12f,
				0.1f
			},
			new float[11]
			{
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.14f,
				0.1f
			},
			new float[11]
			{
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.16f,
				0.1f
			},
			new float[11]
			{
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.18f,
				0.1f
			},
			new float[11]
			{
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.2f,
				0.1f
			},
			new float[11]
			{
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.22f,
				0.1f
			},
			new float[11]
			{
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.26f,
				0.1f
			}
		};
	}

	public void CreateWheelAtAnthorPosition()
	{
		// Toggles the slot: from position 0 it spawns at m_References2 as position 1, otherwise at
		// m_References1 as position 0, and then records the new slot.
		if (mCurrentWheelPosition == 0)
		{
			CreatWheelAtPosition(m_References2, 1);
			mCurrentWheelPosition = 1;
		}
		else
		{
			CreatWheelAtPosition(m_References1, 0);
			mCurrentWheelPosition = 0;
		}
	}

	private void CreatWheelAtPosition(Transform[] positions, int id)
	{
		// positions[0] is the left wheel's spot and positions[1] the right's; id chooses the
		// shadow prefabs and which current-pair fields are overwritten.
		float[] pauseTimes = mpauseTimes[Random.Range(0, mpauseTimes.Length)];
		GameObject leftObject = Instantiate(leftWheel, positions[0].position, positions[0].rotation);
		mWheels.Add(leftObject);
		Wheel left = leftObject.GetComponent<LeftWheel>();
		left.MPosition = id;
		Transform leftShadow;
		if (id == 0)
		{
			leftShadow = Instantiate(m_show1LeftWheelShadow).transform;
		}
		else
		{
			leftShadow = Instantiate(m_show2LeftWheelShadow).transform;
		}
		left.SetFirstPointAndPauseTime(positions[0].position, pauseTimes, leftShadow);
		GameObject rightObject = Instantiate(rightWheel, positions[1].position, positions[1].rotation);
		mWheels.Add(rightObject);
		Wheel right = rightObject.GetComponent<RightWheel>();
		right.MPosition = id;
		Transform rightShadow;
		if (id == 0)
		{
			rightShadow = Instantiate(m_show1RightWheelShadow).transform;
		}
		else
		{
			rightShadow = Instantiate(m_show2RightWheelShadow).transform;
		}
		right.SetFirstPointAndPauseTime(positions[1].position, pauseTimes, rightShadow);
		if (id == 0)
		{
			mPosition1CurrentLeftWheel = left;
			mPosition1CurrentRightWheel = right;
		}
		else
		{
			mPosition2CurrentLeftWheel = left;
			mPosition2CurrentRightWheel = right;
		}
	}

	public void CreateWheel()
	{
		// Int Random.Range excludes 2, so the first pair lands in slot 0 or slot 1 with equal
		// chance.
		int position = Random.Range(0, 2);
		mCurrentWheelPosition = position;
		if (position == 0)
		{
			CreatWheelAtPosition(m_References1, 0);
		}
		else
		{
			CreatWheelAtPosition(m_References2, 1);
		}
	}

	public void CreateHelpWheel()
	{
		// Builds a pair from the help prefabs, always in slot 0 at m_References1, without changing
		// mCurrentWheelPosition.
		float[] pauseTimes = mpauseTimes[Random.Range(0, mpauseTimes.Length)];
		GameObject leftObject = Instantiate(lefthelpWheel, m_References1[0].position, m_References1[0].rotation);
		mWheels.Add(leftObject);
		Wheel left = leftObject.GetComponent<LeftHelpWheel>();
		left.MPosition = 0;
		Transform leftShadow = Instantiate(m_show1LeftWheelShadow).transform;
		left.SetFirstPointAndPauseTime(m_References1[0].position, pauseTimes, leftShadow);
		GameObject rightObject = Instantiate(righthelpWheel, m_References1[1].position, m_References1[1].rotation);
		mWheels.Add(rightObject);
		Wheel right = rightObject.GetComponent<RightHelpWheel>();
		right.MPosition = 0;
		Transform rightShadow = Instantiate(m_show1RightWheelShadow).transform;
		right.SetFirstPointAndPauseTime(m_References1[1].position, pauseTimes, rightShadow);
		mPosition1CurrentLeftWheel = left;
		mPosition1CurrentRightWheel = right;
	}

	public void SetStickCanCkeck()
	{
		// Clearing CheckIsOver makes CreateStick skip spawning until CheckIsOver is true again;
		// this throws if no stick has been created yet.
		mcurrentStick.CheckIsOver = false;
	}

	public void SetCurrentObjectTexture(Texture t)
	{
		// Sets the texture of the first material on every tracked stick and wheel, skipping
		// entries that Unity reports as destroyed.
		if (msticks != null)
		{
			for (int i = 0; i < msticks.Count; i++)
			{
				if (msticks[i] != null)
				{
					MeshRenderer mesh = msticks[i].GetComponent<MeshRenderer>();
					mesh.materials[0].mainTexture = t;
				}
			}
		}
		if (mWheels == null)
		{
			return;
		}
		for (int j = 0; j < mWheels.Count; j++)
		{
			if (mWheels[j] != null)
			{
				MeshRenderer mesh = mWheels[j].GetComponent<MeshRenderer>();
				mesh.materials[0].mainTexture = t;
			}
		}
	}

	public void StopWheel1AndGaveVelocity(Vector3 velocity, float movetime, Stick stick)
	{
		// Needs a slot-0 pair. It hides the stick shadow and halts both wheels' rotation, then
		// gives each wheel the same velocity, move time and stick.
		m_StickShadow.SetActive(false);
		mPosition1CurrentLeftWheel.StopRotate();
		mPosition1CurrentRightWheel.StopRotate();
		mPosition1CurrentLeftWheel.SetVelocity(velocity, movetime, stick);
		mPosition1CurrentRightWheel.SetVelocity(velocity, movetime, stick);
	}

	public void GaveWheel2Velocity(Vector3 velocity, float movetime, Stick stick)
	{
		// Unlike the slot-0 variant, this neither stops rotation nor hides the stick shadow.
		mPosition2CurrentLeftWheel.SetVelocity(velocity, movetime, stick);
		mPosition2CurrentRightWheel.SetVelocity(velocity, movetime, stick);
	}

	public void StopWheel2()
	{
		m_StickShadow.SetActive(false);
		mPosition2CurrentLeftWheel.StopRotate();
		mPosition2CurrentRightWheel.StopRotate();
	}

	public void SetStickShadowOn()
	{
		m_StickShadow.SetActive(true);
	}

	public void CreateStick()
	{
		// A new stick is spawned only when there is none or the current one reports CheckIsOver;
		// otherwise nothing happens. Spawning hides the decorative stick.
		if (mcurrentStick == null || mcurrentStick.CheckIsOver)
		{
			m_DecorateStick.SetActive(false);
			GameObject stickObject = Instantiate(stick, stickReference.position, stickReference.rotation);
			mcurrentStick = stickObject.GetComponent<Stick>();
			msticks.Add(stickObject);
		}
	}

	public void DestroyCurrentObject()
	{
		// Destroys every tracked stick and wheel, empties both lists and shows the decorative
		// stick again; the current-pair and current-stick fields keep their references.
		for (int i = 0; i < msticks.Count; i++)
		{
			if (msticks[i] != null)
			{
				Object.Destroy(msticks[i]);
			}
		}
		msticks.Clear();
		for (int j = 0; j < mWheels.Count; j++)
		{
			if (mWheels[j] != null)
			{
				Object.Destroy(mWheels[j]);
			}
		}
		mWheels.Clear();
		m_DecorateStick.SetActive(true);
	}

	public bool GetAnthorShowIsHaveWheel(int id)
	{
		// Checks the other slot: id 0 asks about the slot-1 left wheel and any other id about the
		// slot-0 one. A missing or destroyed wheel gives false; otherwise the result is that
		// wheel's MPositionIsOnShows.
		if (id == 0)
		{
			if (mPosition2CurrentLeftWheel == null)
			{
				return false;
			}
			return mPosition2CurrentLeftWheel.MPositionIsOnShows;
		}
		if (mPosition1CurrentLeftWheel == null)
		{
			return false;
		}
		return mPosition1CurrentLeftWheel.MPositionIsOnShows;
	}
}
