/*
 * Tests the game's behaviour by driving its levels through the Play helpers. Each test first loads
 * a level, so the previous test's scene and controller state do not carry over. It then advances
 * frames through Host and feeds mouse and key input to it between frames. Finally it asserts on
 * GameController.instance, on waypoints, on the object and particle managers, and on the GUI calls
 * that Host.drawn recorded. Play's static constructor registers the levels before any helper runs,
 * so every level name passed to Load resolves.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in keeps global state (scene, time, input), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds levels through the example's builders and drives them as the example does.</summary>
static class Play
{
	// Screen points (origin bottom-left) of the button grid at 1024×768.
	public const float Utility1 = 32, Back1 = 128, Forward1 = 320, Forward2 = 704;
	/// <summary>
	/// Screen heights of the four rows, top first: with a bottom-left origin, 640 is the top row of
	/// a 768-high screen.
	/// </summary>
	public static readonly float[] Row = { 640, 469, 299, 128 };

	/// <summary>
	/// Runs once, before the first use of any Play member, so every test can load levels by name.
	/// </summary>
	static Play() { Levels.Register(); }

	public static void Load(string level)
	{
		Application.LoadLevel(level);
		Host.Frame();
	}

	/// <summary>A match past its countdown.</summary>
	public static void Match()
	{
		// A fixed seed makes each random choice the same on every run, so the CPU's moves can be
		// asserted.
		UnityEngine.Random.seed = 1;
		Load("GameMap");
		// The 0.1 s margin guarantees the countdown has ended rather than landing exactly on its
		// last frame.
		Seconds(GameController.instance.preGameDelay + 0.1f);
	}

	public static void Seconds(float s)
	{
		// The frame count is s divided by the frame time, rounded: at a deltaTime of 0.02,
		// Seconds(1.1f) runs 55 frames. A span shorter than half a frame runs none.
		for (int i = 0; i < System.Math.Round(s / Time.deltaTime); i++) Host.Frame();
	}

	/// <summary>
	/// Holds the button down for exactly one frame, then leaves it up. The release is seen on
	/// whichever frame the caller runs next.
	/// </summary>
	public static void Click(float x, float y)
	{
		Host.SetMouse(x, y, true);
		Host.Frame();
		Host.SetMouse(x, y, false);
	}

	/// <summary>Player1's forward unit in that row fires at Player2's forward point in the same row.</summary>
	public static void Hit(int row, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			// The first click selects the attacker and the second picks the target.
			Click(Forward1, Row[row]);
			Click(Forward2, Row[row]);
		}
	}

	/// <summary>
	/// Points are found by name, so Point(3, 0) looks up "waypoint30".
	/// </summary>
	public static Waypoint Point(int column, int row) { return GameObject.Find("waypoint" + column + row).GetComponent<Waypoint>(); }

	/// <summary>
	/// Keeps only the recorded GUI calls of one kind and returns their texts in draw order.
	/// </summary>
	public static List<string> Drawn(string kind) { return Host.drawn.FindAll(d => d.kind == kind).ConvertAll(d => d.text); }
}

public class GameTests
{
	static GameController Game { get { return GameController.instance; } }

	[Fact]
	public void TitleBattleButtonLoadsTheMatchOnceTheDelayHasPassed()
	{
		Play.Load("BeginGame");
		// The battle button sits at these coordinates. The level change must come between 0.9 s
		// and 1.1 s after the click.
		Play.Click(512, 280);
		Play.Seconds(0.9f);
		Assert.Equal("BeginGame", Application.loadedLevelName);
		Play.Seconds(0.2f);
		Assert.Equal("GameMap", Application.loadedLevelName);
	}

	[Fact]
	public void MatchStartsWithForwardUnitsFreeBackPointsAndACountdown()
	{
		Play.Load("GameMap");
		Host.Frame();
		Assert.Equal(24, GameObject.FindGameObjectsWithTag("waypoint").Length);
		for (int row = 0; row < 4; row++)
		{
			Assert.Contains(Play.Point(2, row).currentPositionedUnit.gameObject, Game.Player1ActiveUnits);
			Assert.Contains(Play.Point(3, row).currentPositionedUnit.gameObject, Game.Player2ActiveUnits);
		}
		Assert.Equal(4, Game.Player1ActiveUnits.Count);
		Assert.Equal(4, Game.Player2ActiveUnits.Count);
		Assert.Equal(4, Game.Player1FreeWaypoints.Count);
		Assert.Equal(4, Game.Player2FreeWaypoints.Count);
		Assert.NotNull(GameObject.Find("AIPlayerController"));
		// The countdown shows 5 right after loading.
		Assert.Contains("5", Play.Drawn("Label"));

		// A buy during the countdown is ignored: the points stay at 100 and the unit count stays
		// at 4.
		Play.Click(Play.Utility1, Play.Row[0]);
		Assert.Equal(100, Game.Player1RespawnPoints);
		Assert.Equal(4, Game.Player1ActiveUnits.Count);

		Play.Seconds(5);
		Assert.Equal(GameController.GameStates.Active, Game.gameState);
	}

	[Fact]
	public void BuyingAUnitCostsItsPriceAndPlacesItOnAFreeBackPoint()
	{
		Play.Match();
		Play.Click(Play.Utility1, Play.Row[2]);
		// One unit costs 10 points, so the total goes from 100 to 90.
		Assert.Equal(90, Game.Player1RespawnPoints);
		Assert.Equal(5, Game.Player1ActiveUnits.Count);
		Assert.Equal(3, Game.Player1FreeWaypoints.Count);
		// The new unit lands on the back point (1, 0), not in the clicked row, which is why point
		// (0, 2) stays empty.
		Waypoint back = Play.Point(1, 0);
		Assert.DoesNotContain(back, Game.Player1FreeWaypoints);
		Assert.Same(Game.Player1ActiveUnits[4], back.currentPositionedUnit.gameObject);
		Assert.True((back.transform.position - back.currentPositionedUnit.transform.position).magnitude < 0.01f);
		Assert.Null(Play.Point(0, 2).currentPositionedUnit);
	}

	[Fact]
	public void AbilityDamagesTheTargetedUnitAndPlaysItsEffect()
	{
		Play.Match();
		Unit target = Play.Point(3, 0).currentPositionedUnit;
		Play.Hit(0);
		// One hit costs 40 health (100 to 60), and the unit in the next row is untouched.
		Assert.Equal(60, target.GetHealth(false));
		Assert.Equal(100, Play.Point(3, 1).currentPositionedUnit.GetHealth(false));
		ParticleSystem effect = GameObject.Find("AbilityHit").GetComponent<ParticleSystem>();
		Assert.True(effect.isPlaying);
		// The last argument is the number of decimal places compared.
		Assert.Equal(target.transform.position.z, effect.transform.position.z, 3);

		ControlMatrix matrix = GameObject.Find("ControlMatrix").GetComponent<ControlMatrix>();
		// Pressing on a back point and releasing over an enemy point must leave the matrix in unit
		// selection with no waypoint lit.
		Play.Click(Play.Back1, Play.Row[1]);
		Host.SetMouse(Play.Forward2, Play.Row[1], false);
		Host.Frame();
		Assert.Equal(ControlMatrix.SelectModes.SelectUnit, matrix.selectMode);
		Assert.DoesNotContain(matrix.waypointScript, wp => wp.bActiveWaypoint);

		// Tapping a selected unit again deselects it and leaves ability mode.
		Play.Click(Play.Forward1, Play.Row[2]);
		Play.Click(Play.Forward1, Play.Row[2]);
		Host.SetMouse(Play.Forward2, Play.Row[2], false);
		Host.Frame();
		Assert.Equal(ControlMatrix.SelectModes.SelectUnit, matrix.selectMode);
	}

	[Fact]
	public void DeadUnitIsPooledFreesItsPointAndIsReusedByTheNextSpawn()
	{
		Play.Match();
		Waypoint point = Play.Point(3, 0);
		GameObject unit = point.currentPositionedUnit.gameObject;
		// Three hits take the unit from 100 to 60, then 20, then below zero, so it dies.
		Play.Hit(0, 3);
		Assert.False(unit.activeSelf);
		Assert.Contains(unit, Game.Player2InactiveUnits);
		Assert.Null(point.currentPositionedUnit);
		Assert.Contains(point, Game.Player2FreeWaypoints);

		// Within 1.1 s the pooled object is brought back and spawned again, so Player2 is back to
		// four units.
		Play.Seconds(1.1f);
		Assert.True(unit.activeSelf);
		Assert.Contains(unit, Game.Player2ActiveUnits);
		Assert.Empty(Game.Player2InactiveUnits);
		Assert.Equal(4, Game.Player2Units.Count);
	}

	[Fact]
	public void CpuAttacksPlayer1AndSpawnsBackUpBelowThreeUnits()
	{
		Play.Match();
		Play.Hit(0, 3);
		Play.Hit(1, 3);
		Assert.Equal(Globals.MAX_ACTIVE_UNITS, Game.Player2ActiveUnits.Count);
		// Six kills, each replaced by a 10-point spawn, spend 60 of the 100 points.
		Assert.Equal(40, Game.Player2RespawnPoints);

		Play.Seconds(5);
		// In 5 seconds the CPU must have damaged at least one Player1 unit.
		Assert.Contains(Game.Player1ActiveUnits, go => go.GetComponent<Unit>().GetHealth(false) < 100);
	}

	[Fact]
	public void Player2LosingItsLastUnitWithNoPointsEndsTheGameAndTheEndButtonReturnsToTheTitle()
	{
		Play.Match();
		// With no points left, Player2 cannot respawn, so clearing all four rows ends the match.
		Game.Player2RespawnPoints = 0;
		for (int row = 0; row < 4; row++) Play.Hit(row, 3);
		Assert.Equal(GameController.GameStates.End, Game.gameState);
		Assert.True(Game.bPlayer1isWinner);
		Host.Frame();
		Assert.Contains("victoryButton", Play.Drawn("Button"));

		// The end button sits at the screen centre. Returning to the title must take under 3.1 s.
		Play.Click(512, 384);
		Play.Seconds(3.1f);
		Assert.Equal("BeginGame", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeInTheMatchLoadsTheTitle()
	{
		Play.Match();
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
		Assert.Equal("BeginGame", Application.loadedLevelName);
	}

	[Fact]
	public void ObjectPoolHandsOutBufferedObjectsThenNewOnesAndTakesThemBack()
	{
		Play.Load("GameMap");
		Host.Frame();
		ObjectPoolManager pool = ObjectPoolManager.instance;
		// The pool holds three buffered projectiles, so a fourth buffered request returns null. A
		// non-buffered request creates a new object named after the type. An unknown type returns
		// null even then.
		GameObject first = pool.GetObjectForType("Projectile", true);
		Assert.True(first.activeSelf);
		pool.GetObjectForType("Projectile", true);
		pool.GetObjectForType("Projectile", true);
		Assert.Null(pool.GetObjectForType("Projectile", true));
		GameObject made = pool.GetObjectForType("Projectile", false);
		Assert.Equal("Projectile", made.name);
		Assert.Null(pool.GetObjectForType("Rocket", false));

		// A returned object is deactivated and is the next one handed out.
		pool.PoolObject(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, pool.GetObjectForType("Projectile", true));
	}

	[Fact]
	public void ParticleManagerMovesAndFiresTheNamedEffectOnly()
	{
		Play.Load("GameMap");
		Host.Frame();
		ParticleSystem effect = GameObject.Find("AbilityHit").GetComponent<ParticleSystem>();
		ParticleSystemManager.instance.PlayParticleEffect("AbilityHit", new Vector3(1, 0, 2), Quaternion.identity);
		Assert.True(effect.isPlaying);
		Assert.Equal(2, effect.transform.position.z, 3);
		ParticleSystemManager.instance.EmitParticleNumber("AbilityHit", new Vector3(3, 0, 0), Quaternion.identity, 5);
		Assert.Equal(5, effect.particleCount);
		Assert.Equal(3, effect.transform.position.x, 3);

		// An unknown effect name must leave the existing effect's particle count and position
		// unchanged.
		ParticleSystemManager.instance.EmitParticleNumber("Smoke", Vector3.zero, Quaternion.identity, 5);
		Assert.Equal(5, effect.particleCount);
		Assert.Equal(3, effect.transform.position.x, 3);
	}

	[Fact]
	public void HudDrawsRespawnPointsAndDebugListsDrawUnitNames()
	{
		Play.Match();
		Play.Click(Play.Utility1, Play.Row[0]);
		List<string> labels = Play.Drawn("Label");
		Assert.Contains("90", labels);
		Assert.Contains("100", labels);
		// The four texture-coordinate rects stay within 0 to 1. The second is 0.9 wide, matching
		// the 90 of 100 points just spent.
		List<Rect> coords = Host.drawn.FindAll(d => d.kind == "TexCoords").ConvertAll(d => d.rect);
		Assert.Equal(4, coords.Count);
		Assert.All(coords, c => Assert.True(c.x >= 0 && c.xMax <= 1 && c.y == 0 && c.height == 1));
		Assert.Equal(0.9f, coords[1].width);
		// Five Soldier labels (four plus the one bought) and four Wizard labels.
		Assert.Equal(5, labels.FindAll(l => l == "Soldier(Clone)").Count);
		Assert.Equal(4, labels.FindAll(l => l == "Wizard(Clone)").Count);
	}

	[Fact]
	public void AUnitActsOnlyWhileSelectedAndAwake()
	{
		Play.Match();
		Unit target = Play.Point(3, 0).currentPositionedUnit;
		// The second click deselects the unit, so the click on the enemy does no damage.
		Play.Click(Play.Forward1, Play.Row[0]);
		Play.Click(Play.Forward1, Play.Row[0]);
		Play.Click(Play.Forward2, Play.Row[0]);
		Assert.Equal(100, target.GetHealth(false));

		// The freshly bought unit cannot attack at once. After one second the same clicks deal the
		// usual 40.
		Play.Click(Play.Utility1, Play.Row[0]);
		Play.Click(Play.Back1, Play.Row[0]);
		Play.Click(Play.Forward2, Play.Row[0]);
		Assert.Equal(100, target.GetHealth(false));
		Play.Seconds(1);
		Play.Click(Play.Back1, Play.Row[0]);
		Play.Click(Play.Forward2, Play.Row[0]);
		Assert.Equal(60, target.GetHealth(false));
	}

	[Fact]
	public void BuyingNeedsPointsLeftAndRoomOnTheFieldAndPointsStayInRange()
	{
		Play.Match();
		// Buying with 5 points left still places the unit, and the points bottom out at 0 instead
		// of going negative. The second buy is then refused.
		Game.Player1RespawnPoints = 5;
		Play.Click(Play.Utility1, Play.Row[0]);
		Play.Click(Play.Utility1, Play.Row[0]);
		Assert.Equal(5, Game.Player1ActiveUnits.Count);
		Assert.Equal(0, Game.Player1RespawnPoints);

		Game.Player1RespawnPoints = 100;
		// Only three of the four buys go through, at 10 each (100 to 70), before the field is
		// full.
		for (int i = 0; i < 4; i++) Play.Click(Play.Utility1, Play.Row[0]);
		Assert.Equal(Globals.MAX_ACTIVE_UNITS, Game.Player1ActiveUnits.Count);
		Assert.Equal(70, Game.Player1RespawnPoints);

		// A negative deduction adds points, but the total is capped at the maximum.
		Game.DeductRespawnPoint("Player1", -50);
		Assert.Equal(Globals.MAX_RESPAWN_POINTS, Game.Player1RespawnPoints);
	}

	[Fact]
	public void Player1LosingMakesPlayer2TheWinnerAndShowsTheLoseButton()
	{
		Play.Match();
		Game.Player1RespawnPoints = 0;
		// The list is copied first because deactivating a unit removes it from Player1ActiveUnits
		// during the loop.
		foreach (GameObject go in Game.Player1ActiveUnits.ToArray()) Game.ActivateDeactivateUnit(go, "Player1", false);
		Assert.Equal(GameController.GameStates.End, Game.gameState);
		Assert.False(Game.bPlayer1isWinner);
		// One more frame is needed for the end-of-game button to be drawn and recorded.
		Host.Frame();
		Assert.Contains("loseButton", Play.Drawn("Button"));
	}
}
