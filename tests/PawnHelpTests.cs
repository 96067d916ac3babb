/*
 * These tests cover two visual aids of the game scene. The pawn-picking help appears after a roll
 * until "Don't Show Again" hides it for later rolls. A floating points indicator appears after a
 * move, rises, fades and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PawnHelpTests : GameTest
{
	[Fact]
	public void ThePawnPickingHelpIsHiddenForGoodAfterDontShowAgain()
	{
		// The platform is set to Android before the game starts, the setting under which the help
		// is expected to appear.
		Application.platform = RuntimePlatform.Android;
		StartGame();
		Server.NextPlayer(0);
		Server.RollDice(6);
		Engine.Frame(4);
		Assert.NotNull(GameObject.Find("Tooltip"));

		Press("Close Tooltip");
		Assert.Null(GameObject.Find("Tooltip"));
		Press("Don't Show Again");
		Assert.Null(GameObject.Find("Pawn Picking Help"));

		Server.RollDice(6);
		Engine.Frame(2);
		// A later roll of 6 does not bring the help back.
		Assert.Null(GameObject.Find("Pawn Picking Help"));
	}

	[Fact]
	public void APointsIndicatorRisesAndFadesAway()
	{
		StartGame();
		Server.NextPlayer(0);
		Engine.Frame(2);
		Move("Red Green", 6, new[] { Server.Pawn(0, 1, 0, 11) }, Server.Points(0, 11));
		Engine.Frame(2);
		PointsIndicatorScript indicator = Object.FindObjectOfType<PointsIndicatorScript>();
		TextMesh text = indicator.GetComponentInChildren<TextMesh>();
		float startHeight = indicator.transform.position.y;
		Assert.Equal("+11", text.text);
		Assert.Equal(Color.green, text.color);

		Engine.Run(1.0f);
		// After one second the indicator has risen more than 0.4 units and started to fade. By 1.6
		// seconds it is gone.
		Assert.True(indicator.transform.position.y > startHeight + 0.4f);
		Assert.True(text.color.a < 1.0f);

		Engine.Run(0.6f);
		Assert.Null(Object.FindObjectOfType<PointsIndicatorScript>());
	}
}
