/*
 * Spawns one child text object per character of a saved message and, while the object tagged
 * Target can move, drives them toward it as a trailing chain. Elapsed travel lowers intensity,
 * which fades the letters and fills the mask; below 50 it ends the game. The static letter list
 * lets SpaceShip reset the letter positions through ResetTextPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Signal : MonoBehaviour {
	public string text;
	public float intensity;
	public float attenuationDistance;
	public float decreaseFactor;
	public float speed;

	public GameObject textObj;
	int textCount;
	public bool moveAble;
	public float movedDistane;
	
	/// <summary>
	/// Index 0 is the leading letter; OnDestroy sets the list to null.
	/// </summary>
	public static List<GameObject> texts;
	GameObject signalTarget;
	SignalTargetMove _tarMove;
	public Image mask;
	
	void Start () 
	{
		texts = new List<GameObject>();
		InitSignal();
		signalTarget = GameObject.FindGameObjectWithTag("Target");
		_tarMove = signalTarget.GetComponent<SignalTargetMove>();
	}

	void Update () 
	{
		if (!GameManager.gamePause)
		{
			if (signalTarget.GetComponent<SignalTargetMove>().canMove && !moveAble)
			{
				moveAble = true;
			}
			if (!signalTarget.GetComponent<SignalTargetMove>().canMove && moveAble)
			{
				moveAble = false;
			}
			if (moveAble && !texts[0].activeSelf)
			{
				foreach (var textObj in texts)
				{
					textObj.SetActive(true);
				}
			}
			if (!moveAble && texts[0].activeSelf)
			{
				foreach (var textObj in texts)
				{
					textObj.SetActive(false);
				}
			}
			
			
			if (moveAble && !GameManager.gameOver) {
				TextMove ();
			}

			CheckGameOver();	
		}
	}

	void TextMove()
	{
		// Adds seconds, not distance, so the bands below are time spans.
		movedDistane += Time.deltaTime;
		// The loss rate steps up per band: with attenuationDistance 2 and decreaseFactor 5,
		// intensity drops 10 per second between 2 and 4, 20 between 4 and 6, and 30 after 6.
		if (movedDistane >= attenuationDistance && movedDistane<attenuationDistance*2)
		{
			intensity -= attenuationDistance* decreaseFactor * Time.deltaTime;
		}
		if (movedDistane >= attenuationDistance*2 && movedDistane<attenuationDistance*3)
		{
			intensity -= attenuationDistance* decreaseFactor*2 * Time.deltaTime;
		}
		if (movedDistane > attenuationDistance*3)
		{
			intensity -= attenuationDistance* decreaseFactor*3 * Time.deltaTime;
		}

		for (int i = 0; i < transform.childCount; i++)
		{
			Color normalColor = transform.GetChild(i).GetComponent<TextMesh>().color;
			// Maps intensity 100 to alpha 1, 75 to 0.5 and 50 to 0, which is the game-over
			// threshold.
			float trueIntensity = (intensity / 50f)-1;
			transform.GetChild(i).GetComponent<TextMesh>().color = new Color(normalColor.r,normalColor.g,normalColor.b,trueIntensity);

		}

		// Inverse of the alpha: intensity 100 gives 0, 75 gives 0.5 and 50 gives a full mask.
		mask.fillAmount = (1 - intensity / 100f)*2;

		Vector3 tarDir = signalTarget.transform.position - texts[0].transform.position;

		// A target along transform.right puts the highest index first, and the opposite side puts
		// index 0 first; a dot of exactly zero keeps the current order.
		if (Vector3.Dot(tarDir, transform.right) > 0)
		{
			texts.Sort(delegate(GameObject a, GameObject b)
			{
				return (texts.Count-IntParseFast(a.name)).CompareTo(texts.Count-IntParseFast(b.name));
			});
		}

		if (Vector3.Dot(tarDir, transform.right) < 0)
		{
			texts.Sort(delegate(GameObject a, GameObject b)
			{
				return (IntParseFast(a.name)).CompareTo((IntParseFast(b.name)));
			});
			
		}

		if (!_tarMove.received)
		{
			// Only the leader homes on the target; each follower lerps toward the letter ahead of
			// it, forming a trail.
			texts[0].transform.position += tarDir.normalized* speed * Time.deltaTime;
			for (int i = 1; i < texts.Count; i++)
			{
				texts[i].transform.position = Vector3.Lerp(texts[i].transform.position,texts[i-1].transform.position,speed*Time.deltaTime);
			}
		}

		if (_tarMove.received)
		{
			for (int i = 0; i < texts.Count; i++)
			{
				// Once the leader is within 0.8 units, letters are hidden as the loop reaches
				// them, and both this and the target stop moving when the last one is hidden.
				texts[i].transform.position = Vector3.Lerp(texts[i].transform.position,signalTarget.transform.position,0.5f*speed*Time.deltaTime);
				if (Vector3.Distance(texts[0].transform.position,signalTarget.transform.position) < 0.8f)
				{
					texts[i].SetActive(false);
					if (!texts[texts.Count-1].activeSelf)
					{
						moveAble = false;
						_tarMove.canMove = false;
					}
				}

			}		
		}
		
	}

	void InitSignal()
	{
		// Empty input becomes NULL, so at least one letter always exists for texts[0].
		text = PlayerPrefs.GetString("InputMessage", "NULL");
		if (text == string.Empty || text == null)
		{
			text = "NULL";
		}

		if (text != string.Empty)
		{
			for (int i = 0; i < text.Length; i++)
			{
				GameObject letter = Instantiate(textObj,transform);
				letter.name = i.ToString();
				texts.Add(letter);
				letter.GetComponent<TextMesh>().text = text.Substring(i,1);
			}
		}
	}

	static int SortByName(GameObject o1, GameObject o2)
	{
		return string.Compare(o1.name, o2.name, System.StringComparison.Ordinal);
	}

	static int IntParseFast(string value)
	{
		int result = 0;
		for (int i = 0; i < value.Length; i++)
		{
			char letter = value[i];
			// Assumes names are the decimal indices set in InitSignal: "12" parses as 1, then 10 +
			// 2.
			result = 10 * result + (letter - 48);
		}
		return result;
	}

	public static void ResetTextPos(Transform _tr)
	{
		foreach (var letter in texts)
		{
			letter.transform.position = _tr.position;
		}
	}

	void CheckGameOver()
	{
		if (intensity < 50 && !GameManager.gameOver)
		{
			GameManager.gameOver = true;
		}
	}

	void OnDestroy()
	{
		texts = null;
	}
}
