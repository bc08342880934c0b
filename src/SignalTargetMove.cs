/*
 * Moves the target along dir while it can move and has not been received; once it enters a Border
 * trigger, a coroutine sets game over after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignalTargetMove : MonoBehaviour {
	public Vector3 dir;
	public float speed;
	public bool canMove;
	public bool enterBorder;
	
	public bool received;
	public int receivedPlanetID;

	void Start () 
	{
		
	}

	void Update () 
	{

		if (!GameManager.gamePause)
		{
			if (canMove && !received) {
				transform.position += dir.normalized * speed * Time.deltaTime;
			}

			CheckGameOver();	
		}
	}

	void CheckGameOver()
	{
		// Runs each unpaused frame, so a new coroutine starts every frame until gameOver is set.
		if (enterBorder && !GameManager.gameOver)
		{
			StartCoroutine("LEVELFINISH");
		}
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Border"))
		{
			enterBorder = true;
		}
	}
	
	IEnumerator LEVELFINISH()
	{
		yield return new WaitForSeconds(2.0f);
		GameManager.gameOver = true;
	}
}
