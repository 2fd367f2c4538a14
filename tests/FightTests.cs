/*
 * Drives the fight loop: asking ChillDude for a fight, the FightScene and the return to MainScene.
 * Fighting builds on FishingTests.Caught, so each fight uses the fish that helper lands with seed
 * 1. The tests then wait in short steps and parse health, positions and texts from the look and
 * where output.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class FightTests
{
	// Catches a fish, leaves fishing, asks ChillDude for a fight and starts it.
	internal static Game Fighting(float opponentKg = 0)
	{
		Game game = FishingTests.Caught();
		// Zero, the default, leaves the weight ChillDude has already picked.
		if (opponentKg > 0) game["ChillDude.opponentKg"] = opponentKg;
		// The down swipe ends fishing, the up swipe answers ChillDude, and his reply is checked
		// after 2.1 s.
		Assert.Contains(@"ChillDudeText: Cool, I'll find an opponent for you. Ready?\n(Swipe up to start fight)",
			game.Run("swipe 640 500 300", "wait 0.1", "swipe 640 300 500", "wait 2.1", "look"));
		game.Run("swipe 640 300 500");
		// Polls in 0.02 s steps for at most 100 tries, about 2 s of game time, and returns
		// whatever scene has been reached by then.
		for (int i = 0; i < 100 && !game.Run("look").Contains("scene: FightScene"); i++) game.Run("wait 0.02");
		return game;
	}

	/// <summary>
	/// Reads the whole number after PlayerHealthText or OpponentHealthText; with no match,
	/// float.Parse gets an empty string and throws FormatException.
	/// </summary>
	static float Health(string look, string who) => float.Parse(Regex.Match(look, who + @"HealthText: Health: (\d+)").Groups[1].Value);

	[Fact]
	public void ChillDudeWantsAFighterFirst()
	{
		Game game = new Game("LoadScene");
		Assert.Contains("ChillDudeText: Get a fighter fish first.", game.Run("wait 0.1", "swipe 640 300 500", "wait 2.1", "look"));
		Assert.Contains(@"ChillDudeText: Let me know when you're ready to fight.\n(Swipe up to reply)", game.Run("wait 3", "look"));
	}

	[Fact]
	public void TheStartSwipeRetagsTheFishFadesOutAndLoadsTheFight()
	{
		Game game = FishingTests.Caught();
		game.Run("swipe 640 500 300", "wait 0.1", "swipe 640 300 500", "wait 2.1");
		string started = game.Run("swipe 640 300 500", "wait 0.1", "look", "where CurrentFighter");
		Assert.Contains("ChillDudeText: Good Luck!", started);
		Assert.Matches(@"\n[\d.]+ kg \w+: \(", started);
		Assert.False(((dynamic)game.Component("ColliderLeft", "BoxCollider2D")).enabled);
		Assert.InRange((float)((dynamic)game.Component("ScreenFaderPanel", "Image")).color.a, 0.05f, 0.95f);
		Assert.Contains("scene: FightScene", game.Run("wait 1", "look"));
	}

	[Fact]
	public void TheFishCloseInFightAndTheWinnerIsShownBeforeMainSceneReturns()
	{
		Game game = Fighting();
		float kg = (float)game["ChillDude.opponentKg"];
		string start = game.Run("where CurrentFighter", "where CurrentOpponent");
		Assert.Matches(@"kg \w+: \(3\.00, 0\.00, 0\.00\)\n" + Math.Round(kg, 1) + @" kg \w+: \(-3\.00, 0\.00, 1\.00\)", start);
		string opponent = Regex.Match(start, @"\n([^:]+):").Groups[1].Value;
		// The opponent's size follows the cube root of its weight: 8 kg gives 2 / 10 = 0.2,
		// checked to 4 decimals.
		Assert.Equal(Math.Pow(kg, 1.0 / 3) / 10, (float)((dynamic)game.Component(opponent, "Transform")).localScale.x, 4);
		string first = game.Run("wait 1.2", "look");
		Assert.Equal(0f, (float)((dynamic)game.Component("ScreenFader", "Image")).color.a, 4);
		string later = game.Run("wait 5", "look");
		Assert.True(Health(later, "Player") < Health(first, "Player"));
		Assert.True(Health(later, "Opponent") < Health(first, "Opponent"));
		Assert.InRange((float)((dynamic)game.Component("YourSlider", "Slider")).value, 0.01f, 0.99f);
		string end = "";
		for (int i = 0; i < 60 && !end.Contains("WinnerText"); i++) end = game.Run("wait 1", "look");
		// The look output shows line breaks as a literal backslash-n, so the winner text starts
		// with an empty line before the name.
		Assert.Contains("WinnerText: \\n", end);
		dynamic winner = game.Component("WinnerText", "Text");
		// The green channel is 1 when the opponent's health reached 0 and 0 otherwise, so the
		// colour tells a win from a loss.
		Assert.Equal(Health(end, "Opponent") == 0 ? 1f : 0f, (float)winner.color.g);
		// The camera eases from the centre towards the winner; both fish stayed on screen.
		float cameraX = (float)((dynamic)game.Component("Main Camera", "Transform")).position.x;
		// 14 is the length of "WinnerText: " (12) plus the two characters \n, so this skips to the
		// winner's name and keeps it up to the next line.
		string winnerName = end.Substring(end.IndexOf("WinnerText: \\n") + 14).Split('\n')[0];
		float winnerX = float.Parse(Regex.Match(game.Run("where " + winnerName), @": \((-?[\d.]+),").Groups[1].Value);
		// The camera must be nearer the winner than the centre is, by more than 0.05: with the
		// winner at x 3, |cameraX - 3| must be below 2.95.
		Assert.True(Math.Abs(cameraX - winnerX) < Math.Abs(winnerX) - 0.05f);
		foreach (Match m in Regex.Matches(game.Run("where CurrentFighter", "where CurrentOpponent"), @": \((-?[\d.]+),"))
			Assert.InRange(float.Parse(m.Groups[1].Value), -8.9f, 8.9f);
		Assert.Contains("scene: MainScene", game.Run("wait 3", "look"));
		Assert.Contains("Playa: (-7.50, 0.36, 2.23)", game.Run("where Playa"));
	}

	[Fact]
	public void AWinPaysTenToTwentyDollarsAKiloAndTheNextOpponentIsHeavier()
	{
		Game game = Fighting();
		float kg = (float)game["ChillDude.opponentKg"];
		string back = "";
		for (int i = 0; i < 60 && !back.Contains("scene: MainScene"); i++) back = game.Run("wait 1", "look");
		back = game.Run("wait 0.1", "look");
		int earned = int.Parse(Regex.Match(back, @"ChillDudeText: Well done! You just earned yourself (\d+) dollars\.").Groups[1].Value);
		// The pay is checked against truncated bounds: at 2.5 kg it must lie between 25 and 50.
		Assert.InRange(earned, (int)(kg * 10), (int)(kg * 20));
		Assert.Contains("MoneyText: Money: $" + earned, back);
		Assert.InRange((float)game["ChillDude.opponentKg"], kg + 1, kg + 2);
		Assert.Equal(1, (int)game["ChillDude.timeForAd"]);
	}

	[Fact]
	public void ALostFightCostsTheFish()
	{
		Game game = Fighting(30f);
		// A 30 kg opponent wins within 6 s, and key U then prints the storage slots.
		string end = game.Run("wait 6", "look", "key U");
		Assert.Contains(@"ChillDudeText: Looks like your fish died, bro.\nWanna fight again? (Swipe up to reply)", end);
		Assert.Contains("StorageText: Fish Storage: 0/1", end);
		Assert.Contains(@"CurrentFighterText: Current Selection:\nNone", end);
		// No slot may print Not null, so the dead fish has left every slot.
		Assert.DoesNotContain("Not null", end);
	}

	[Fact]
	public void BackButtonLeavesTheFight()
	{
		Game game = Fighting();
		Assert.Contains("scene: MainScene", game.Run("wait 0.5", "press BackButton", "wait 0.1", "look"));
	}
}
