using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene that the editor would hold and plays its frames.
/// </summary>
public static class Program {
	/// <summary>
	/// Builds the scene with the message typed into its InputField, for a round that is not over, and
	/// returns the ship.
	/// </summary>
	public static SpaceShip LoadScene(string message)
	{
		Engine.objects.Clear();
		GameManager.gameOver = GameManager.gamePause = false;
		var input = new GameObject("Input");
		input.AddComponent<InputField>().text = message;
		// As the field's change event would call it.
		input.AddComponent<TextChange>().OnTextChange();

		var letter = new GameObject("Letter");
		letter.AddComponent<TextMesh>();
		var signal = new GameObject("Signal").AddComponent<Signal>();
		signal.textObj = letter;
		signal.mask = new GameObject("Meter").AddComponent<Image>();
		// Fades out within about four seconds of flight; the letters, slower than the target, trail it.
		signal.intensity = 100;
		signal.attenuationDistance = 1;
		signal.decreaseFactor = 10;
		signal.speed = 3;

		var ship = new GameObject("Ship");
		ship.AddComponent<Collider>().radius = 1.5f;
		ship.AddComponent<Animator>();
		var muzzle = new GameObject("Muzzle");
		muzzle.transform.position = new Vector3(0, 1, 0);
		muzzle.transform.SetParent(ship.transform);
		var spaceShip = ship.AddComponent<SpaceShip>();
		spaceShip.signal = signal.gameObject;
		spaceShip.rotSpd = 30;

		var target = new GameObject("Target") { tag = "Target" };
		target.AddComponent<Collider>().radius = 0.5f;
		target.AddComponent<SignalTargetMove>().speed = 4;
		var border = new GameObject("Border") { tag = "Border" };
		border.transform.position = new Vector3(0, 30, 0);
		border.AddComponent<Collider>().radius = 1;
		return spaceShip;
	}

	static void Main(string[] args)
	{
		var ship = LoadScene(args.Length > 0 ? args[0] : "");
		var signal = ship.signal.GetComponent<Signal>();
		var target = GameObject.FindGameObjectWithTag("Target");
		const float deltaTime = 0.02f;
		for (int frame = 1; frame <= 1000 && !GameManager.gameOver; frame++)
		{
			Engine.Frame(deltaTime, ship.canSHot ? "Jump" : null);
			// The scene's UI opens the ship once the first frame has played.
			GameManager.testing = true;
			if (frame % 25 == 0)
			{
				var letters = Signal.texts.Select(t => t.activeSelf ? t.GetComponent<TextMesh>().text : "_");
				Console.WriteLine($"{frame * deltaTime:0.00}s target {target.transform.position} intensity {signal.intensity:0.0} meter {signal.mask.fillAmount:0.00} letters {string.Join(" ", letters)}");
			}
		}
		Console.WriteLine(GameManager.gameOver ? "The round is over." : "The round is still running.");
	}
}
