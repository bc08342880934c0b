/*
 * Copies the attached InputField's text into GameStatus.InputText when invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChange : MonoBehaviour {

	void Start () {
		
	}

	void Update () {
		
	}

	public void OnTextChange()
	{
		GameStatus.InputText = GetComponent<InputField>().text;
	}
}
