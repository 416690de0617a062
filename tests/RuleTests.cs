using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules that the jobs rest on, each tried over its branches.
/// </summary>
public class RuleTests
{
    [Fact]
    public void GoblinActionFollowsItsTraits()
    {
        var goblin = GameScene.Build().ChoosableEnemyTypes.OfType<GoblinEnemy>().Single();
        // weapon, colour, ears, eyes, nose: action
        foreach (var row in new[]
        {
            "Sword Gray Small Normal Moustache Talk", "Sword Green Small Shut Wrinkly Talk",
            "Sword Green Small Normal Wrinkly CastFire", "Spear Red Vertical Shut Nostrils CastFire",
            "Spear Blue Small Shut Nostrils Distract", "Spear Blue Small BigRound Pointy Talk",
            "Glaive Gray Small Shut Droopy CastFire", "Glaive Red Elephant BigRound Pointy Talk",
            "Glaive Red Elephant Forehead Pointy CastIce", "Dagger Orange Small Shut Wrinkly Attack",
            "Dagger Blue Vertical Normal Wrinkly Distract", "Dagger Green Horizontal Normal Pointy Talk",
        })
        {
            var traits = row.Split(' ');
            Set(goblin, "weapon", traits[0]);
            Set(goblin, "color", traits[1]);
            Set(goblin, "ears", traits[2]);
            Set(goblin, "eyes", traits[3]);
            Set(goblin, "nose", traits[4]);
            Assert.True(traits[5] == Call(goblin, "GetNecessaryAction").ToString(), row);
        }
    }

    [Fact]
    public void ArmoredEnemyFollowsItsShieldTableTheRoomAndItsHelmet()
    {
        var game = NewGame<Enemy, Reward>();
        var armor = Object.Instantiate(game.ChoosableEnemyTypes.OfType<ArmorEnemy>().Single(), new Vector3(0, 0, 0), Quaternion.identity);
        int slain = 0;
        // The first callback counts kills, which the helmet checks read.
        armor.Initiate(() => slain++, damage => { }, 1, buttons => { });
        Player.Wait(Player.FrameLength);
        var spells = new[] { "Arcane", "Kinetic", "Forceful", "Dispelling" };

        // the first letter of the breaking spell, by vertical symbol (rows) and horizontal symbol
        var table = new[] { "AKFDF", "FADKD", "DKFKA" };
        for (int vertical = 0; vertical < 3; vertical++)
            for (int horizontal = 0; horizontal < 5; horizontal++)
                foreach (var spell in spells)
                {
                    Set(armor, "chosenVerticalDeterminationSymbol", vertical);
                    Set(armor, "chosenHorizontalDeterminationSymbol", horizontal);
                    // Resetting the state before each spell keeps one attempt from feeding the
                    // next.
                    Set(armor, "currentDefeatState", "NothingBroken");
                    Call(armor, "UseBreakingSpell", spell);
                    // Vertical 1, horizontal 3 picks 'K' from "FADKD", so only Kinetic breaks the
                    // shield there.
                    Assert.Equal(spell[0] == table[vertical][horizontal], Get(armor, "currentDefeatState").ToString() == "ShieldBroken");
                }

        foreach (var room in new[] { "Cobweb Fire", "Skull Water", "Footsteps Air", "Banner Earth" })
            foreach (var element in new[] { "Fire", "Water", "Air", "Earth" })
            {
                Set(game.Background, "part", room.Split(' ')[0]);
                Set(armor, "currentDefeatState", "ShieldBroken");
                Call(armor, "Imbue" + element);
                // Only the element paired with the room's part imbues the helmet, e.g. Fire in the
                // Cobweb room.
                Assert.Equal(room.EndsWith(element), Get(armor, "currentDefeatState").ToString() == "HelmetImbued");
            }

        foreach (var helmet in new[] { "Red Arcane", "Blue Dispelling", "White Forceful", "Green Kinetic" })
            foreach (var shieldSpell in spells)
                foreach (var spell in spells)
                {
                    var helmetSpell = helmet.Split(' ')[1];
                    Set(armor, "helmetColor", helmet.Split(' ')[0]);
                    Set(armor, "breakingSpellUsedForShield", shieldSpell);
                    Set(armor, "currentDefeatState", "HelmetImbued");
                    var before = slain;
                    Call(armor, "UseBreakingSpell", spell);
                    // If the shield was broken with the helmet's own spell, any other spell slays;
                    // otherwise only the helmet's spell slays. Red Arcane after an Arcane shield:
                    // Kinetic slays, Arcane does not.
                    Assert.Equal(shieldSpell == helmetSpell ? spell != helmetSpell : spell == helmetSpell, slain > before);
                }
    }

    [Fact]
    public void PotionLetterDecidesDrinkAndThrowAlike()
    {
        var game = NewGame<Enemy, Reward>();
        var potion = Object.Instantiate(game.ChoosableRewardTypes.OfType<PotionReward>().Single(), new Vector3(0, 0, 0), Quaternion.identity);
        // This holds only the last change passed in, not a running total, so each Drink is checked
        // on its own.
        int health = 0;
        bool buffed = false;
        // Each Throw must call one of the two callbacks, or buffed keeps the previous
        // combination's value.
        potion.Initiate(() => { }, change => health = change, () => buffed = true, () => buffed = false);
        Player.Wait(Player.FrameLength);
        var colors = new[] { "Red", "Yellow", "Blue", "Orange", "Green", "Purple" };
        foreach (var shape in new[] { "Round", "Square" })
            for (int color = 0; color < colors.Length; color++)
                foreach (var plug in new[] { "Glass", "Cork" })
                    foreach (var tied in new[] { "TiedWithString", "NotTied" })
                        foreach (var sticker in new[] { "Heart", "Skull" })
                        {
                            Set(potion, "shape", shape);
                            Set(potion, "color", colors[color]);
                            Set(potion, "plug", plug);
                            Set(potion, "tied", tied);
                            Set(potion, "sticker", sticker);
                            var letter = (char)Call(potion, "GetLetter");
                            // The letter hangs only on shape and colour. Round Blue (index 2)
                            // gives 'G'; Square Blue gives 'G'; Square Red gives 'L'.
                            Assert.Equal((shape == "Round" ? "NGGLDN" : "LDGGLL")[color], letter);
                            // && binds before ||, so D always heals, L only with a skull sticker
                            // and G only with a glass plug.
                            var heals = letter == 'D' || letter == 'L' && sticker == "Skull" || letter == 'G' && plug == "Glass";
                            Call(potion, "Drink");
                            Assert.Equal(heals ? 50 : -50, health);
                            Call(potion, "Throw");
                            Assert.Equal(heals, buffed);
                        }
    }

    [Fact]
    public void ChestShowsAtMostItsOverlaysAndAMimicShowsOne()
    {
        var game = NewGame<Enemy, Reward>();
        var chest = Object.Instantiate(game.ChoosableRewardTypes.OfType<ChestReward>().Single(), new Vector3(0, 0, 0), Quaternion.identity);
        // The same instance is initiated 20 times per chance, so both mimic and plain draws are
        // likely met.
        foreach (var chance in new[] { 0, 100 })
            for (int draw = 0; draw < 20; draw++)
            {
                chest.percentageChanceToAppear = chance;
                chest.Initiate(() => { }, change => { }, () => { }, () => { });
                var mimics = chest.mimicOverlays.Count(o => o.gameObject.activeSelf);
                // A mimic lights one mimic overlay at 0% chance and three at 100%. A plain chest
                // lights none.
                Assert.Equal(chest.isMimic ? (chance == 0 ? 1 : 3) : 0, mimics);
                // A mimic fills up to maxAmountOfOverlays in all; a plain chest always shows
                // exactly three chest overlays.
                Assert.Equal(chest.isMimic ? chest.maxAmountOfOverlays : 3, mimics + chest.chestOverlays.Count(o => o.gameObject.activeSelf));
            }
    }

    [Fact]
    public void BackLeavesTheSubmenu()
    {
        NewGame<GoblinEnemy, Reward>();
        Player.Do("Start");
        Player.Do("Magic");
        Assert.Contains("Buttons: [Fire] [Ice] [Back]\n", Player.Screen());
        Player.Do("Back");
        var screen = Player.Screen();
        Assert.Contains("Buttons: [Attack] [Magic] [Talk] [Distract]\n", screen);
        // Leaving the submenu plays the click effect.
        Assert.Contains("effects clickClip", screen);
    }

    [Fact]
    public void HealthNeverPassesTheMaximum()
    {
        var game = NewGame<GoblinEnemy, ChestReward>();
        Player.Do("Start");
        BeatGoblin(game);
        ((ChestReward)Get(game, "currentReward")).isMimic = false;
        Player.Do("Open!");
        // The range allows float rounding below 100; the screen must still read 100.
        Assert.InRange(Health(game), 99.9f, 100f);
        Assert.Contains("Health: 100\n", Player.Screen());
    }
}
