using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of shared/JOBS.md on the example's scene, in one class so that they never meet in the
/// scripts' static state.
/// </summary>
public class GameTests {
	const float deltaTime = 0.02f;
	SpaceShip ship;
	Signal signal;
	SignalTargetMove target;

	/// <summary>
	/// The muzzle is the first child LoadScene parents to the ship.
	/// </summary>
	Transform Muzzle => ship.transform.GetChild(0);

	// The target starts on the ship, which catches it, and so is armed, in the first frame.
	void Load(string message = "HELLO")
	{
		ship = Program.LoadScene(message);
		signal = ship.signal.GetComponent<Signal>();
		target = GameObject.FindGameObjectWithTag("Target").GetComponent<SignalTargetMove>();
		Engine.Frame(deltaTime);
	}

	void Shoot()
	{
		Load();
		Engine.Frame(deltaTime, "Jump");
	}

	void Play(float seconds)
	{
		// Rounding the quotient keeps float error from dropping a frame: 1 s plays 50 frames and
		// 1.9 s plays 95.
		for (int i = 0; i < MathF.Round(seconds / deltaTime); i++)
		{
			Engine.Frame(deltaTime);
		}
	}

	[Theory]
	[InlineData("HI!", "HI!")]
	[InlineData("", "NULL")]
	public void Message_BecomesOneLetterPerCharacter(string typed, string shown)
	{
		Load(typed);
		Assert.Equal(typed, PlayerPrefs.GetString("InputMessage", null));
		Assert.Equal(shown.Select((c, i) => i + " " + c), Signal.texts.Select(t => t.name + " " + t.GetComponent<TextMesh>().text));
		Assert.Equal(shown.Length, signal.transform.childCount);
	}

	[Fact]
	public void Ship_TurnsWithItsMuzzleAndOpensOnlyOnceTestingTurnsTrue()
	{
		// Start clears testing, so the ship stays closed.
		GameManager.testing = true;
		Load();
		Play(1);
		// Load's frame plus Play(1)'s 50 frames turn the ship 51 × 0.02 × 30 = 30.6 degrees; the
		// muzzle starts one unit above the ship at the origin, so it should sit at (-sin, cos, 0).
		float angle = ship.rotSpd * 51 * deltaTime * MathF.PI / 180;
		Assert.True(Vector3.Distance(new Vector3(-MathF.Sin(angle), MathF.Cos(angle), 0), Muzzle.position) < 1e-4f);
		Assert.False(ship.GetComponent<Animator>().GetBool("opened"));
		GameManager.testing = true;
		Engine.Frame(deltaTime);
		Assert.True(ship.GetComponent<Animator>().GetBool("opened"));
	}

	[Fact]
	public void Shoot_SendsTheTargetOffOnceUntilItIsCaught()
	{
		Load();
		// A nonzero value here shows that the shot itself sets it back to zero.
		signal.movedDistane = 5;
		Engine.Frame(deltaTime, "Jump");
		Assert.False(ship.canSHot);
		Assert.True(target.canMove);
		Assert.Equal(Muzzle.up, target.dir);
		Assert.Equal(target.speed * deltaTime, Vector3.Distance(Muzzle.position, target.transform.position), 4);
		Assert.All(Signal.texts, t => Assert.Equal(Muzzle.position, t.transform.position));
		Assert.Equal(0, signal.movedDistane);
		Play(0.5f);
		// With canSHot false, a second press must leave the distance flown alone.
		Engine.Frame(deltaTime, "Jump");
		Assert.NotEqual(0, signal.movedDistane);
	}

	// The shot goes a little left of the Signal's right axis, so the first letter leads; the last one
	// leads while the target is on the right.
	[Fact]
	public void Trail_FollowsTheLeadLetterTowardTheTarget()
	{
		Shoot();
		Play(1);
		Assert.All(Signal.texts, t => Assert.True(t.activeSelf));
		Assert.Equal("0", Signal.texts[0].name);
		// Each letter trails the one before it.
		Vector3 position = target.transform.position;
		for (int i = 1; i < Signal.texts.Count; i++)
		{
			Assert.True(Vector3.Distance(Signal.texts[i].transform.position, position) > Vector3.Distance(Signal.texts[i - 1].transform.position, position));
		}
		// HELLO has five letters, so with the target to the right the last, "4", becomes the lead.
		target.transform.position += new Vector3(2, 0, 0);
		Engine.Frame(deltaTime);
		Assert.Equal("4", Signal.texts[0].name);
		target.transform.position -= new Vector3(4, 0, 0);
		Engine.Frame(deltaTime);
		Assert.Equal("0", Signal.texts[0].name);
	}

	[Theory]
	[InlineData(0.5f, 0)]
	[InlineData(1.5f, 1)]
	[InlineData(2.5f, 2)]
	[InlineData(3.5f, 3)]
	public void Attenuation_FallsFasterInEachBand(float movedDistane, int band)
	{
		Shoot();
		signal.movedDistane = movedDistane;
		signal.intensity = 90;
		Engine.Frame(deltaTime);
		// Attenuation is 1 and the factor 10, so the 2.5 case expects 90 - 2 × 1 × 10 × 0.02 =
		// 89.6.
		Assert.Equal(90 - band * signal.attenuationDistance * signal.decreaseFactor * deltaTime, signal.intensity, 4);
		// At 89.6 the letters' alpha is about 0.79 and the meter fill about 0.21.
		Assert.All(Signal.texts, t => Assert.Equal(signal.intensity / 50 - 1, t.GetComponent<TextMesh>().color.a, 4));
		Assert.Equal((1 - signal.intensity / 100) * 2, signal.mask.fillAmount, 4);
	}

	[Fact]
	public void Attenuation_EndsTheRoundOnceTheSignalIsTooWeak()
	{
		Shoot();
		for (int i = 0; i < 500 && !GameManager.gameOver; i++)
		{
			Engine.Frame(deltaTime);
		}
		Assert.True(GameManager.gameOver);
		// The round should end near intensity 50, where the alpha formula above reaches zero.
		Assert.InRange(signal.intensity, 49, 50);
	}

	[Fact]
	public void Border_EndsTheRoundTwoSecondsAfterTheTargetEntersIt()
	{
		Load();
		// The border overlaps the target from the next frame, so its trigger fires once; the round
		// must still run 1.92 s later and be over by 2.12 s.
		GameObject.FindGameObjectWithTag("Border").transform.position = target.transform.position;
		Engine.Frame(deltaTime);
		Play(1.9f);
		Assert.False(GameManager.gameOver);
		Play(0.2f);
		Assert.True(GameManager.gameOver);
	}

	[Fact]
	public void Catch_HoldsTheTargetAtTheMuzzleArmsTheShipAndStopsTheTrail()
	{
		Shoot();
		Play(1);
		// The shot's flight separated the colliders, clearing their touching entry, so this
		// overlap triggers anew.
		target.transform.position = ship.transform.position;
		Engine.Frame(deltaTime);
		Assert.True(ship.canSHot);
		// The letters are still far from the target, so still shown.
		Assert.All(Signal.texts, t => Assert.True(t.activeSelf));
		Play(1.5f);
		Assert.Equal(Muzzle.position, target.transform.position);
		Assert.All(Signal.texts, t => Assert.False(t.activeSelf));
		Assert.False(target.canMove);
	}

	[Fact]
	public void Pause_StopsTurningMovingAndFading()
	{
		Shoot();
		Play(1.5f);
		GameManager.gamePause = true;
		// Every object's position is kept, so the letters and the muzzle are checked as well as
		// the ship and target.
		var positions = Engine.objects.Select(o => o.transform.position).ToList();
		float intensity = signal.intensity;
		Play(0.5f);
		Assert.Equal(positions, Engine.objects.Select(o => o.transform.position));
		Assert.Equal(intensity, signal.intensity);
	}
}
