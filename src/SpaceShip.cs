/*
 * Spins continuously, opens its animator once GameManager.testing turns true, and catches the
 * target on trigger contact, pinning it to its first child. Pressing Jump while holding the target
 * relaunches it along that child's up vector and rewinds the signal letters there.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceShip : MonoBehaviour {

	public bool init;
	public Animator anim;
	
	public float rotSpd;
	public float shootSpd;

	public bool canSHot;

	GameObject target;
	SignalTargetMove _sigMove;
	public GameObject signal;

	void Start () 
	{
		anim = GetComponent<Animator>();
		GameManager.testing = false;
		target = GameObject.FindGameObjectWithTag("Target");
		_sigMove = target.GetComponent<SignalTargetMove>();
	}

	void Update () 
	{
		if (!GameManager.gamePause)
		{
			if (!init)
			{
				if (GameManager.testing)
				{
					init = true;
					anim.SetBool("opened",true);
				}
			}

			AutoRotation();
			Receiver();
			Shoot();
		}
	}


	void AutoRotation()
	{
		transform.Rotate(0,0,rotSpd*Time.deltaTime);
	}

	void Shoot()
	{
		if (canSHot && Input.GetButtonDown("Jump"))
		{
			Debug.Log("WTMSB");
			Vector3 shootDir = transform.GetChild(0).up;
			// Clearing received frees the target, whose Update skips movement while received is
			// set.
			_sigMove.received = false;
			Signal.ResetTextPos(transform.GetChild(0));
			signal.GetComponent<Signal>().movedDistane = 0;
			
			_sigMove.canMove = true;
			_sigMove.received = false;
			_sigMove.dir = shootDir;

			canSHot = false;

		}
	}

	void Receiver()
	{
		if (_sigMove.received && _sigMove.receivedPlanetID == -2)
		{
			target.transform.position = transform.GetChild(0).position;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Target"))
		{
			_sigMove.received = true;
			// -2 marks capture by this ship, which Receiver checks.
			_sigMove.receivedPlanetID = -2;
			canSHot = true;
		}
	}
}
