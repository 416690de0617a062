/*
 * Shows a randomly built potion and resolves the player's Drink or Throw choice from its traits.
 * Reward.Initiate runs InitSprites, then RandomizeReward, then GetButtons. InitSprites fills
 * lookup arrays indexed by enum value, and RandomizeReward picks one value per trait, shows only
 * the matching sprites and tints the fluid. The chosen button calls GetLetter, which turns shape
 * and color into a letter, and then one Finish method. That method plays feedback through the
 * GameController, applies the effect and calls onDone.
 */
using System;
using UnityEngine;

public class PotionReward : Reward
{
    public SpriteRenderer ShapeTrianglePointUpSprite, ShapeTrianglePointDownSprite, ShapeRoundSprite, ShapeSquareSprite;
    /// <summary>
    /// Indexed by (int)PotionShape, filled in InitSprites; the other private arrays follow the same
    /// rule for their own enum.
    /// </summary>
    private SpriteRenderer[] ShapeSprites;

    public SpriteRenderer FluidTrianglePointUpSprite, FluidTrianglePointDownSprite, FluidRoundSprite, FluidSquareSprite;
    private SpriteRenderer[] FluidSprites;

    public SpriteRenderer PlugGlassSprite, PlugCorkSprite;
    private SpriteRenderer[] PlugSprites;

    public SpriteRenderer TiedWithStringSprite, NotTiedSprite;
    private SpriteRenderer[] TiedSprites;

    public SpriteRenderer StickerHeartSprite, StickerSkullSprite;
    private SpriteRenderer[] StickerSprites;

    /// <summary>
    /// Found in Start and used by every Finish method for sounds, screen flashes and the power-up
    /// display.
    /// </summary>
    private GameController soundManager;

    private void Start()
    {
        // Looks the controller up by the object name "gameController", so that object must exist
        // in the scene with a GameController on it.
        soundManager = GameObject.Find("gameController").GetComponent<GameController>();
    }

    protected override void InitSprites()
    {
        // Each array is sized by its enum's member count so a trait value cast to int is its slot;
        // an enum member with no assignment here leaves a null slot that RandomizeReward's loops
        // dereference.
        FluidSprites = new SpriteRenderer[Enum.GetNames(typeof(PotionShape)).Length];
        FluidSprites[(int)PotionShape.TrianglePointUp] = FluidTrianglePointUpSprite;
        FluidSprites[(int)PotionShape.TrianglePointDown] = FluidTrianglePointDownSprite;
        FluidSprites[(int)PotionShape.Round] = FluidRoundSprite;
        FluidSprites[(int)PotionShape.Square] = FluidSquareSprite;

        ShapeSprites = new SpriteRenderer[Enum.GetNames(typeof(PotionShape)).Length];
        ShapeSprites[(int)PotionShape.TrianglePointUp] = ShapeTrianglePointUpSprite;
        ShapeSprites[(int)PotionShape.TrianglePointDown] = ShapeTrianglePointDownSprite;
        ShapeSprites[(int)PotionShape.Round] = ShapeRoundSprite;
        ShapeSprites[(int)PotionShape.Square] = ShapeSquareSprite;

        PlugSprites = new SpriteRenderer[Enum.GetNames(typeof(PotionPlug)).Length];
        PlugSprites[(int)PotionPlug.Glass] = PlugGlassSprite;
        PlugSprites[(int)PotionPlug.Cork] = PlugCorkSprite;

        TiedSprites = new SpriteRenderer[Enum.GetNames(typeof(PotionTied)).Length];
        TiedSprites[(int)PotionTied.TiedWithString] = TiedWithStringSprite;
        TiedSprites[(int)PotionTied.NotTied] = NotTiedSprite;

        StickerSprites = new SpriteRenderer[Enum.GetNames(typeof(PotionSticker)).Length];
        StickerSprites[(int)PotionSticker.Heart] = StickerHeartSprite;
        StickerSprites[(int)PotionSticker.Skull] = StickerSkullSprite;
    }

    /// <summary>
    /// Enum order matters: the int values index the sprite arrays, and RandomizeReward relies on
    /// the members being numbered 0 to n-1.
    /// </summary>
    private enum PotionColor { Red, Yellow, Blue, Orange, Green, Purple };
    private enum PotionShape { TrianglePointUp, TrianglePointDown, Round, Square };
    private enum PotionPlug { Glass, Cork };
    private enum PotionTied { TiedWithString, NotTied };
    private enum PotionSticker { Heart, Skull };

    private PotionColor color;
    private PotionShape shape;
    private PotionPlug plug;
    private PotionTied tied;
    private PotionSticker sticker;

    protected override void RandomizeReward()
    {
        // Next(n) returns 0 to n-1, so each member is equally likely; for example, Next(6) can
        // return 5, which is Purple.
        color = (PotionColor)RandomHelper.Random.Next(Enum.GetNames(typeof(PotionColor)).Length);
        shape = (PotionShape)RandomHelper.Random.Next(Enum.GetNames(typeof(PotionShape)).Length);
        plug = (PotionPlug)RandomHelper.Random.Next(Enum.GetNames(typeof(PotionPlug)).Length);
        tied = (PotionTied)RandomHelper.Random.Next(Enum.GetNames(typeof(PotionTied)).Length);
        sticker = (PotionSticker)RandomHelper.Random.Next(Enum.GetNames(typeof(PotionSticker)).Length);

        Color c = GetActualColor(color);

        // Shape and fluid share the PotionShape index, so exactly the matching bottle and its
        // fluid stay active, and every fluid sprite gets the same tint.
        for(int i = 0; i < Enum.GetNames(typeof(PotionShape)).Length; i++)
        {
            ShapeSprites[i].gameObject.SetActive((int)shape == i);

            FluidSprites[i].gameObject.SetActive((int)shape == i);
            FluidSprites[i].color = c;
        }

        for(int i = 0; i < Enum.GetNames(typeof(PotionPlug)).Length; i++)
        {
            PlugSprites[i].gameObject.SetActive((int)plug == i);
        }

        for(int i = 0; i < Enum.GetNames(typeof(PotionTied)).Length; i++)
        {
            TiedSprites[i].gameObject.SetActive((int)tied == i);
        }

        for(int i = 0; i < Enum.GetNames(typeof(PotionSticker)).Length; i++)
        {
            StickerSprites[i].gameObject.SetActive((int)sticker == i);
        }
    }
    /// <summary>
    /// Each lambda reads the traits only when clicked, so the result uses the potion as randomized.
    /// </summary>
    protected override UserButton[] GetButtons()
    {
        return new UserButton[] {
            new UserActionButton("Drink!", () => Drink()),
            new UserActionButton("Throw at enemy!", () => Throw())
        };
    }

    /// <summary>
    /// Orange and Purple have no built-in Unity constant and are given as RGB in the 0 to 1 range.
    /// </summary>
    private Color GetActualColor(PotionColor c)
    {
        switch (c)
        {
            case PotionColor.Red:
                return Color.red;
            case PotionColor.Yellow:
                return Color.yellow;
            case PotionColor.Blue:
                return Color.blue;
            case PotionColor.Orange:
                return new Color(1, 0.5f, 0);
            case PotionColor.Green:
                return Color.green;
            case PotionColor.Purple:
                return new Color(0.55f, 0.15f, 0.78f);
            default:
                // Reached only if a value outside the six members is passed; it logs an error and
                // returns black.
                Debug.LogError("Bad, a nonexistent color happened");
                return Color.black;
        }
    }


    /// <summary>
    /// Letter meanings: D heals, N harms, L harms with a Heart sticker and heals otherwise, G heals
    /// with a Glass plug, and S heals when tied with string. Each letter GetLetter returns matches
    /// exactly one branch, so exactly one Finish method runs.
    /// </summary>
    private void Drink()
    {
        char result = GetLetter();


        if (result == 'D')
        {
            FinishWithPlayerHealthAdded();
        }

        if (result == 'N')
        {
            FinishWithPlayerHealthSubtracted();
        }

        if (result == 'L')
        {
            if (sticker == PotionSticker.Heart)
            {
                FinishWithPlayerHealthSubtracted();
            } else
            {
                FinishWithPlayerHealthAdded();
            }
        }

        if (result == 'G')
        {
            if (plug == PotionPlug.Glass)
            {
                FinishWithPlayerHealthAdded();
            }  else
            {
                FinishWithPlayerHealthSubtracted();
            }
        }

        if (result == 'S')
        {
            if (tied == PotionTied.TiedWithString)
            {
                FinishWithPlayerHealthAdded();
            }
            else
            {
                FinishWithPlayerHealthSubtracted();
            }
        }
    }

    /// <summary>
    /// Mirrors Drink branch for branch: every case that heals when drunk buffs the next enemy when
    /// thrown, and every harmful case debuffs it.
    /// </summary>
    private void Throw()
    {
        char result = GetLetter();


        if (result == 'D')
        {
            FinishWithBuffingNextEnemy();
        }

        if (result == 'N')
        {
            FinishWithDebuffingNextEnemy();
        }

        if (result == 'L')
        {
            if (sticker == PotionSticker.Heart)
            {
                FinishWithDebuffingNextEnemy();
            }
            else
            {
                FinishWithBuffingNextEnemy();
            }
        }

        if (result == 'G')
        {
            if (plug == PotionPlug.Glass)
            {
                FinishWithBuffingNextEnemy();
            }
            else
            {
                FinishWithDebuffingNextEnemy();
            }
        }

        if (result == 'S')
        {
            if (tied == PotionTied.TiedWithString)
            {
                FinishWithBuffingNextEnemy();
            }
            else
            {
                FinishWithDebuffingNextEnemy();
            }
        }
    }

    /// <summary>
    /// Each Finish method gives feedback, applies its effect and then calls onDone to end the
    /// reward; the two health methods use a fixed amount of 50.
    /// </summary>
    private void FinishWithPlayerHealthAdded()
    {
        soundManager.PlaySoundEffect(SoundEffects.DrinkGoodPotion);
        soundManager.FlashGreen();
        modifyPlayerHealth(50);
        onDone();
    }

    private void FinishWithPlayerHealthSubtracted()
    {
        soundManager.PlaySoundEffect(SoundEffects.DrinkBadPotion);
        soundManager.FlashScreen();
        modifyPlayerHealth(-50);
        onDone();
    }

    private void FinishWithBuffingNextEnemy()
    {
        soundManager.PlaySoundEffect(SoundEffects.ThrowGoodPotion);
        soundManager.ShowPowerUp(GameController.Buff.Buff);
        buffNextEnemy();
        onDone();
    }

    private void FinishWithDebuffingNextEnemy()
    {
        soundManager.PlaySoundEffect(SoundEffects.ThrowBadPotion);
        soundManager.ShowPowerUp(GameController.Buff.Debuff);
        debuffNextEnemy();
        onDone();
    }

    /// <summary>
    /// Each color sets a fixed set of flags: Red sets PRY only, Yellow PYG only, Blue PBG only,
    /// Orange PRY and PYG, Purple PRY and PBG, and Green PBG and PYG. No color sets all three flags
    /// or none of them.
    /// </summary>
    private char GetLetter()
    {
        bool isShapeRound = shape == PotionShape.Round;
        bool isColorPRY = (color == PotionColor.Red || color == PotionColor.Purple || color == PotionColor.Orange);
        bool isColorPBG = (color == PotionColor.Blue || color == PotionColor.Purple || color == PotionColor.Green);
        bool isColorPYG = (color == PotionColor.Yellow || color == PotionColor.Green || color == PotionColor.Orange);

        // Worked examples: a round Red potion has only PRY set and gives N, so drinking it costs
        // 50 health. A square Green potion has PBG and PYG set and gives L, so drinking it heals
        // unless it has a Heart sticker.
        if (isShapeRound && isColorPRY && isColorPBG && isColorPYG) return 'S';
        else if (isShapeRound && isColorPRY && isColorPBG && !isColorPYG) return 'N';
        else if (isShapeRound && isColorPRY && !isColorPBG && isColorPYG) return 'L';
        else if (isShapeRound && isColorPRY && !isColorPBG && !isColorPYG) return 'N';
        else if (isShapeRound && !isColorPRY && isColorPBG && isColorPYG) return 'D';
        else if (isShapeRound && !isColorPRY && isColorPBG && !isColorPYG) return 'G';
        else if (isShapeRound && !isColorPRY && !isColorPBG && isColorPYG) return 'G';
        else if (isShapeRound && !isColorPRY && !isColorPBG && !isColorPYG) return 'S';

        else if (!isShapeRound && isColorPRY && isColorPBG && isColorPYG) return 'D';
        else if (!isShapeRound && isColorPRY && isColorPBG && !isColorPYG) return 'L';
        else if (!isShapeRound && isColorPRY && !isColorPBG && isColorPYG) return 'G';
        else if (!isShapeRound && isColorPRY && !isColorPBG && !isColorPYG) return 'L';
        else if (!isShapeRound && !isColorPRY && isColorPBG && isColorPYG) return 'L';
        else if (!isShapeRound && !isColorPRY && isColorPBG && !isColorPYG) return 'G';
        else if (!isShapeRound && !isColorPRY && !isColorPBG && isColorPYG) return 'D';
        else if (!isShapeRound && !isColorPRY && !isColorPBG && !isColorPYG) return 'N';

        else return 'N';
    }

}
