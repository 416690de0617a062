using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test for each job of the game, played as a person would through the scene that host/ builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void MenuThenStartBringsTheFirstRoom()
    {
        var game = NewGame<GoblinEnemy, Reward>();
        var menu = Player.Screen();
        Assert.Contains("Buttons: [Start]\n", menu);
        Assert.DoesNotContain("Health", menu);
        Assert.Contains("music introClip", menu);
        var room = game.Background;

        Assert.True(Player.Do("Start"));
        var screen = Player.Screen();
        Assert.Contains("HealthSlider: 1.00\nHealth: 100\n", screen);
        Assert.Contains("Buttons: [Attack] [Magic] [Talk] [Distract]\n", screen);
        Assert.Contains("Goblin(Clone): ", screen);
        Assert.NotSame(room, game.Background);
    }

    [Fact]
    public void GoblinFallsToItsActionAndHurtsOtherwise()
    {
        var game = NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        var looks = Player.Screen();
        Assert.Contains("BodySprite (", looks);
        foreach (var trait in new[] { "Weapon", "Ears", "Eyes", "Nose" })
            Assert.Single(Regex.Matches(looks, trait + @"\w+Sprite"));

        var health = Health(game);
        Player.Do(WrongGoblinAction(game));
        var hurt = Player.Screen();
        Assert.InRange(health - Health(game), 10f, 10.1f);
        Assert.Contains("red tint", hurt);
        Assert.Contains("effects getHitClip", hurt);
        Assert.Contains("Goblin(Clone)", hurt);

        BeatGoblin(game);
        var beaten = Player.Screen();
        Assert.Contains("effects defeatEnemyClip", beaten);
        Assert.DoesNotContain("Goblin(Clone)", beaten);
        Assert.Matches(@"Buttons: \[(Drink|Open)!\]", beaten);
    }

    [Fact]
    public void ArmoredEnemyLosesItsShieldTakesTheImbueAndFalls()
    {
        var game = NewGame<ArmorEnemy, Reward>();
        Player.Do("Start");
        var armor = Get(game, "currentEnemy");
        var shieldSpell = ((Array)Get(armor, "symbolBreakingSpells")).GetValue(
            (int)Get(armor, "chosenVerticalDeterminationSymbol"), (int)Get(armor, "chosenHorizontalDeterminationSymbol")).ToString();
        var health = Health(game);
        Player.Do(SpellLabel(shieldSpell == "Arcane" ? "Kinetic" : "Arcane"));
        Assert.InRange(health - Health(game), 10f, 10.1f);
        Assert.Contains("WithShieldSprite", Player.Screen());

        Player.Do(SpellLabel(shieldSpell));
        var broken = Player.Screen();
        Assert.Contains("Buttons: [Imbue Fire] [Imbue Water] [Imbue Air] [Imbue Earth]\n", broken);
        Assert.DoesNotContain("WithShieldSprite", broken);
        Assert.DoesNotContain("SymbolZeroSprite", broken);
        Assert.Contains("effects defeatEnemyClip", broken);

        var imbue = "Imbue " + new[] { "Earth", "Fire", "Air", "Water" }[(int)game.Background.part];
        health = Health(game);
        Player.Do(imbue == "Imbue Fire" ? "Imbue Air" : "Imbue Fire");
        Assert.InRange(health - Health(game), 10f, 10.1f);
        Player.Do(imbue);
        var helmet = (int)Get(armor, "helmetColor");
        var imbued = Player.Screen();
        Assert.Contains("GreyscaleSprite" + new[] { " (0.57, 0.16, 0.16)", " (0.39, 0.51, 0.90)", "\n", " (0.16, 0.47, 0.20)" }[helmet], imbued);
        Assert.Contains("Buttons: [Arcane Breaking] [Kinetic Breaking] [Forceful Breaking] [Dispelling]\n", imbued);

        var helmetSpell = new[] { "Arcane", "Dispelling", "Forceful", "Kinetic" }[helmet];
        Player.Do(SpellLabel(shieldSpell != helmetSpell ? helmetSpell : helmetSpell == "Arcane" ? "Kinetic" : "Arcane"));
        Assert.Matches(@"Buttons: \[(Drink|Open)!\]", Player.Screen());
    }

    [Fact]
    public void PotionHealsOrHurtsWhenDrunkAndChangesTheNextEnemyWhenThrown()
    {
        var game = NewGame<GoblinEnemy, PotionReward>();
        Player.Do("Start");
        Player.Do(WrongGoblinAction(game));
        BeatGoblin(game);
        Assert.Matches(@"Potion\(Clone\): Shape\w+Sprite, Fluid\w+Sprite \(.+\), Plug\w+Sprite, (TiedWithString|NotTied)Sprite, Sticker\w+Sprite\n", Player.Screen());

        var health = Health(game);
        Player.Do("Drink!");
        var healed = Health(game) > health;
        Assert.Equal(healed ? 100 : health - 50, Health(game), 0.1);
        var drunk = Player.Screen();
        Assert.Contains(healed ? "green tint" : "red tint", drunk);
        Assert.Contains("Buttons: [Attack]", drunk);

        BeatGoblin(game);
        Player.Do("Throw at enemy!");
        var thrown = Player.Screen();
        var stronger = thrown.Contains("The enemy is <color=red>stronger</color> thanks to your potion!");
        Assert.True(stronger || thrown.Contains("The enemy is <color=lightblue>weakened</color> by your potion!"));
        health = Health(game);
        Player.Wait(10);
        Assert.Equal(stronger ? 13 : 7, health - Health(game), 0.1);
    }

    [Fact]
    public void ChestHealsOrBitesWhenOpenedAndChangesNothingWhenLeft()
    {
        var game = NewGame<GoblinEnemy, ChestReward>();
        Player.Do("Start");
        Player.Do(WrongGoblinAction(game));
        BeatGoblin(game);
        var health = Health(game);
        Player.Do("Leave");
        Assert.Equal(health, Health(game), 0.1);
        Assert.Contains("Buttons: [Attack]", Player.Screen());

        BeatGoblin(game);
        var chest = (ChestReward)Get(game, "currentReward");
        Assert.Equal(chest.isMimic, Player.Screen().Contains("mimicOverlay"));
        health = Health(game);
        Player.Do("Open!");
        Assert.Equal(chest.isMimic ? health - 50 : Math.Min(health + 15, 100), Health(game), 0.1);
    }

    [Fact]
    public void RewardCountsDownToTheNextRoom()
    {
        var game = NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        BeatGoblin(game);
        Assert.Contains("be here in 10s", Player.Screen());
        Player.Wait(5);
        Assert.Contains("in 5s", Player.Screen());
        Player.Wait(5.1);
        var next = Player.Screen();
        Assert.DoesNotContain("Be quick", next);
        Assert.Contains("Buttons: [Attack]", next);
    }

    [Fact]
    public void HealthDrainsToALossAndTheMenuStartsAnew()
    {
        var game = NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        Player.Wait(10);
        Assert.Equal(90, Health(game), 0.1);
        Player.Wait(91);
        var lost = Player.Screen();
        Assert.Contains("You have fallen in the dungeon.", lost);
        Assert.Contains("Buttons: [Main menu]\n", lost);

        Player.Do("Main menu");
        Assert.Contains("Buttons: [Start]\n", Player.Screen());
        Player.Do("Start");
        Assert.Contains("Health: 100\n", Player.Screen());
    }

    [Fact]
    public void BeatingTheLastEnemyWins()
    {
        var game = NewGame<GoblinEnemy, ChestReward>();
        Player.Do("Start");
        for (int beaten = 1; beaten < game.TotalEnemyCount; beaten++)
        {
            BeatGoblin(game);
            Player.Do("Leave");
        }
        Assert.DoesNotContain("You have beaten", Player.Screen());
        BeatGoblin(game);
        var won = Player.Screen();
        Assert.Contains("You have beaten every monster of the dungeon!", won);
        Assert.Contains("music winClip", won);
        Assert.Contains("Buttons: [Main menu]\n", won);
        Player.Do("Main menu");
        Assert.Contains("Buttons: [Start]\n", Player.Screen());
    }

    [Fact]
    public void MusicAndSoundsFollowTheGame()
    {
        var game = NewGame<GoblinEnemy, PotionReward>();
        Assert.Contains("music introClip", Player.Screen());
        Player.Wait(game.introClip.length + 0.1);
        Assert.Contains("music loopClip", Player.Screen());
        Player.Do("Start");
        Assert.Contains("effects clickClip", Player.Screen());

        BeatGoblin(game);
        Player.Screen();
        Player.Do("Drink!");
        var drinking = Player.Screen();
        Assert.Contains("effects clickClip, effects drinkPotionClip", drinking);
        Assert.DoesNotMatch("healPotionClip|getHitClip", drinking);
        Player.Wait(game.drinkPotionClip.length);
        Assert.Matches(@"Heard: effects (healPotionClip|getHitClip)\n", Player.Screen());

        Player.Wait(Health(game) - 8);
        Assert.Contains("music endClip", Player.Screen());

        // a loss in one hit while the loop plays: the menu's intro still gives way to the loop
        game = NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        Player.Wait(game.introClip.length);
        while (Health(game) > 0)
            Player.Do(WrongGoblinAction(game));
        Player.Do("Main menu");
        Assert.Contains("music introClip", Player.Screen());
        Player.Wait(game.introClip.length);
        Assert.Contains("music loopClip", Player.Screen());
    }

    [Fact]
    public void SpaceSlidesANewRoomIn()
    {
        var game = NewGame<Enemy, Reward>();
        var old = game.Background;
        Player.Do("space");
        var room = game.Background;
        Assert.NotSame(old, room);
        Player.Do("space");
        Assert.Same(room, game.Background);
        Assert.True(old.transform.position.x < 0 && room.transform.position.x > 0);

        Player.Wait(1);
        Assert.Equal(new Vector3(0, 0, 0), room.transform.position);
        var screen = Player.Screen();
        Assert.DoesNotContain("Background: ", screen);
        Assert.Matches(@"\nBackground\(Clone\): background(Banner|Cobweb|Footsteps|Skull)Sprite\n", screen);
    }

    [Fact]
    public void DefeatShakesTheCameraThenItReturns()
    {
        var game = NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        var place = Camera.main.transform.position;
        BeatGoblin(game);
        Assert.NotEqual(place, Camera.main.transform.position);
        Player.Wait(1);
        Assert.Equal(place, Camera.main.transform.position);
    }
}
