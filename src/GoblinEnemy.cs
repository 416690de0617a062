/*
 * Builds a goblin with random looks and decides which player action defeats it. InitSprites sorts
 * the sprite parts into arrays indexed by trait value, and it must run before RandomizeEnemy,
 * whose loops index those arrays. RandomizeEnemy picks one value per trait, shows only the
 * matching sprite in each group and tints the body and ears. GetButtons offers five actions, each
 * routed to Interact. Interact checks the pressed action against the rule table in
 * GetNecessaryAction and then either calls onSlain or hurts the player by damage.
 */
using System;
using UnityEngine;

public class GoblinEnemy : Enemy
{
    public SpriteRenderer BodySprite;

    public SpriteRenderer WeaponSwordSprite;
    public SpriteRenderer WeaponSpearSprite;
    public SpriteRenderer WeaponGlaiveSprite;
    public SpriteRenderer WeaponDaggerSprite;

    /// <summary>
    /// Filled in InitSprites with one slot per GoblinWeapon value, so the loop in RandomizeEnemy
    /// can match slot i against (int)weapon.
    /// </summary>
    private SpriteRenderer[] WeaponSprites;

    public SpriteRenderer EarsHorizontalSprite;
    public SpriteRenderer EarsVerticalSprite;
    public SpriteRenderer EarsSmallSprite;
    public SpriteRenderer EarsElephantSprite;

    private SpriteRenderer[] EarsSprites;

    public SpriteRenderer EyesBigRoundSprite;
    public SpriteRenderer EyesForeheadSprite;
    public SpriteRenderer EyesShutSprite;
    public SpriteRenderer EyesNormalSprite;

    private SpriteRenderer[] EyesSprites;

    public SpriteRenderer NoseMoustacheSprite;
    public SpriteRenderer NoseWrinklySprite;
    public SpriteRenderer NoseNostrilsSprite;
    public SpriteRenderer NosePointySprite;
    public SpriteRenderer NoseDroopySprite;

    private SpriteRenderer[] NoseSprites;

    // enumerator voor het kiezen van de kleur
    public enum GoblinColor { Red, Blue, Green, Orange, Gray };

    // enumerators voor het kiezen van de eigenschappen
    private enum GoblinWeapon { Sword, Spear, Glaive, Dagger };
    private enum GoblinEars { Horizontal, Vertical, Small, Elephant };
    private enum GoblinEyes { BigRound, Forehead, Shut, Normal };
    /// <summary>
    /// Nose has five values, so NoseSprites gets five slots while the other part arrays get four.
    /// </summary>
    private enum GoblinNose { Moustache, Wrinkly, Nostrils, Pointy, Droopy };

    //internal variables for configuring the goblin
    private GoblinColor color;
    /// <summary>
    /// Set together in RandomizeEnemy. GetNecessaryAction reads all five traits, colour included,
    /// to pick the winning action.
    /// </summary>
    private GoblinWeapon weapon;
    private GoblinEars ears;
    private GoblinEyes eyes;
    private GoblinNose nose;

    //hoeveelheid schade dat gegoblin doet
    public int damage;

    //soundmanager om geluideffecten te spelen
    GameController soundManager;

    /// <summary>
    /// Looks up the controller by the object name "gameController" rather than through
    /// GameController.Instance. If no object has that name, Find returns null and the GetComponent
    /// call throws.
    /// </summary>
    private void Start()
    {
        soundManager = GameObject.Find("gameController").GetComponent<GameController>();
    }

    protected override void InitSprites()
    {
        //fill the spriterenders in the right arrays for easy accessing
        WeaponSprites = new SpriteRenderer[System.Enum.GetNames(typeof(GoblinWeapon)).Length];
        // Each slot index equals the enum's int value, so a new enum member also needs a slot and
        // a sprite here.
        WeaponSprites[(int)GoblinWeapon.Sword] = WeaponSwordSprite;
        WeaponSprites[(int)GoblinWeapon.Spear] = WeaponSpearSprite;
        WeaponSprites[(int)GoblinWeapon.Glaive] = WeaponGlaiveSprite;
        WeaponSprites[(int)GoblinWeapon.Dagger] = WeaponDaggerSprite;

        EarsSprites = new SpriteRenderer[System.Enum.GetNames(typeof(GoblinEars)).Length];
        EarsSprites[(int)GoblinEars.Horizontal] = EarsHorizontalSprite;
        EarsSprites[(int)GoblinEars.Vertical] = EarsVerticalSprite;
        EarsSprites[(int)GoblinEars.Small] = EarsSmallSprite;
        EarsSprites[(int)GoblinEars.Elephant] = EarsElephantSprite;

        EyesSprites = new SpriteRenderer[System.Enum.GetNames(typeof(GoblinEyes)).Length];
        EyesSprites[(int)GoblinEyes.BigRound] = EyesBigRoundSprite;
        EyesSprites[(int)GoblinEyes.Forehead] = EyesForeheadSprite;
        EyesSprites[(int)GoblinEyes.Shut] = EyesShutSprite;
        EyesSprites[(int)GoblinEyes.Normal] = EyesNormalSprite;

        NoseSprites = new SpriteRenderer[System.Enum.GetNames(typeof(GoblinNose)).Length];
        NoseSprites[(int)GoblinNose.Moustache] = NoseMoustacheSprite;
        NoseSprites[(int)GoblinNose.Wrinkly] = NoseWrinklySprite;
        NoseSprites[(int)GoblinNose.Nostrils] = NoseNostrilsSprite;
        NoseSprites[(int)GoblinNose.Pointy] = NosePointySprite;
        NoseSprites[(int)GoblinNose.Droopy] = NoseDroopySprite;
    }

    protected override void RandomizeEnemy()
    {
        //choose random properties
        weapon = (GoblinWeapon)RandomHelper.Random.Next(System.Enum.GetNames(typeof(GoblinWeapon)).Length);
        // Random.Next(n) returns 0 to n-1, so the cast always lands on a defined member; four ear
        // names give 0 to 3.
        ears = (GoblinEars)RandomHelper.Random.Next(System.Enum.GetNames(typeof(GoblinEars)).Length);
        eyes = (GoblinEyes)RandomHelper.Random.Next(System.Enum.GetNames(typeof(GoblinEyes)).Length);
        nose = (GoblinNose)RandomHelper.Random.Next(System.Enum.GetNames(typeof(GoblinNose)).Length);
        color = (GoblinColor)RandomHelper.Random.Next(System.Enum.GetNames(typeof(GoblinColor)).Length);

        //color check
        Color[] colors = new Color[System.Enum.GetNames(typeof(GoblinColor)).Length];
        // Channels are given on a 0-255 scale and divided by 255 into Color's 0-1 range, for
        // example 145/255 ≈ 0.57. Each entry must sit at its GoblinColor index.
        colors[(int)GoblinColor.Red] = new Color(145f/255f, 40f/255f, 40f/255f);
        colors[(int)GoblinColor.Blue] = new Color(100f/255f, 130f/255f, 230f/255f);
        colors[(int)GoblinColor.Green] = new Color(40f/255f, 120f/255f, 50f/255f);
        colors[(int)GoblinColor.Orange] = new Color(200f/255f, 125f/255f, 60f/255f);
        colors[(int)GoblinColor.Gray] = new Color(125f/255f, 120f/255f, 135f/255f);
        Color foundColor = colors[(int)color];

        //kleur de juiste elementen
        BodySprite.color = foundColor;

        //selecteer de actieve elementen
        for (int i = 0; i < System.Enum.GetNames(typeof(GoblinWeapon)).Length; i++)
        {
            // Leaves exactly one weapon visible. For weapon Spear (1), index 1 is activated and
            // indexes 0, 2 and 3 are hidden.
            WeaponSprites[i].gameObject.SetActive((int)weapon == i);
        }

        //selecteer de actieve elementen
        for (int i = 0; i < System.Enum.GetNames(typeof(GoblinEars)).Length; i++)
        {
            // All ear sprites, hidden ones included, get the body colour, so any ear shape matches
            // the body.
            EarsSprites[i].gameObject.SetActive((int)ears == i);
            //color oren met de body
            EarsSprites[i].color = foundColor;
        }

        //selecteer de actieve elementen
        for (int i = 0; i < System.Enum.GetNames(typeof(GoblinEyes)).Length; i++)
        {
            EyesSprites[i].gameObject.SetActive((int)eyes == i);
        }

        //selecteer de actieve elementen
        for (int i = 0; i < System.Enum.GetNames(typeof(GoblinNose)).Length; i++)
        {
            NoseSprites[i].gameObject.SetActive((int)nose == i);
        }

        // Every goblin gets the same DamagePerSecond, whatever its random traits.
        DamagePerSecond = 1;
    }

    protected override UserButton[] GetButtons()
    {
        // Magic is a nested set that opens Fire and Ice, so the player has five leaf actions, one
        // per InteractionType value.
        return new UserButton[]
        {
            new UserActionButton("Attack", () => Interact(InteractionType.Attack)),
            new UserActionSetButton("Magic", new UserButton[] {
                new UserActionButton("Fire", () => Interact(InteractionType.CastFire)),
                new UserActionButton("Ice", () => Interact(InteractionType.CastIce)),
            }),
            new UserActionButton("Talk", () => Interact(InteractionType.Talk)),
            new UserActionButton("Distract", () => Interact(InteractionType.Distract)),
        };
    }

    private enum InteractionType { Attack, CastFire, CastIce, Talk, Distract };
    /// <summary>
    /// Branches first on weapon and then tests conditions in order, so the first match wins and
    /// reordering changes answers. With a Sword and a Moustache the answer is Talk whatever the
    /// colour. With a Sword, a Pointy nose and Red colour, the answer is Attack.
    /// </summary>
    private InteractionType GetNecessaryAction()
    {
        if (weapon == GoblinWeapon.Sword)
        {
            if (nose == GoblinNose.Moustache)
                return InteractionType.Talk;
            else if (color != GoblinColor.Green)
                return InteractionType.Attack;
            else if (eyes == GoblinEyes.Forehead)
                return InteractionType.Distract;
            else if (nose == GoblinNose.Wrinkly && eyes != GoblinEyes.Normal)
                return InteractionType.Talk;
            else if (ears != GoblinEars.Small)
                return InteractionType.CastIce;
            else
                return InteractionType.CastFire;
        }
        else if (weapon == GoblinWeapon.Spear)
        {
            // A red spear goblin always needs CastFire, because this test comes before every ear,
            // nose and eye test.
            if (color == GoblinColor.Red)
                return InteractionType.CastFire;
            else if (ears == GoblinEars.Vertical)
                return InteractionType.Distract;
            else if (nose == GoblinNose.Nostrils && color != GoblinColor.Blue)
                return InteractionType.Attack;
            else if (eyes == GoblinEyes.BigRound && nose == GoblinNose.Pointy)
                return InteractionType.Talk;
            else
                return InteractionType.Distract;
        }
        else if (weapon == GoblinWeapon.Glaive)
        {
            // A Gray goblin with Shut eyes fails this test and falls through. If its nose is
            // Droopy, the answer is CastFire.
            if (eyes == GoblinEyes.Shut && color != GoblinColor.Gray)
                return InteractionType.Attack;
            else if (nose == GoblinNose.Droopy)
                return InteractionType.CastFire;
            else if (ears != GoblinEars.Elephant && eyes == GoblinEyes.BigRound)
                return InteractionType.Distract;
            else if (eyes != GoblinEyes.Forehead && nose == GoblinNose.Pointy)
                return InteractionType.Talk;
            else
                return InteractionType.CastIce;
        }
        else if (weapon == GoblinWeapon.Dagger)
        {
            // Example: Wrinkly nose, Blue colour, Normal eyes and Horizontal ears. The first test
            // fails because the colour is not Orange, and so do the eyes and ears tests. The nose
            // is not Pointy and the colour is Blue, so the answer is Distract.
            if (nose == GoblinNose.Wrinkly && color == GoblinColor.Orange)
                return InteractionType.Attack;
            else if (eyes == GoblinEyes.Shut)
                return InteractionType.CastIce;
            else if (ears == GoblinEars.Small)
                return InteractionType.Talk;
            else if (nose != GoblinNose.Pointy && color == GoblinColor.Blue)
                return InteractionType.Distract;
            else if (color == GoblinColor.Green && ears != GoblinEars.Horizontal)
                return InteractionType.Attack;
            else
                return InteractionType.Talk;
        }

        // Reached only for a weapon outside the four handled values, which RandomizeEnemy never
        // picks.
        return InteractionType.Talk;
    }

    /// <summary>
    /// check if the correct button was pressed, otherwise the player takes damage
    /// </summary>
    /// <param name="interaction">the button that was pressed by the user to interact with the enemy</param>
    private void Interact(InteractionType interaction)
    {
        // The correct action is recomputed from the current traits on each press instead of being
        // stored.
        if (interaction == GetNecessaryAction())
        {
            soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
            // Plays the defeat sound before the onSlain callback, so the sound starts before the
            // slain handling runs.
            onSlain();
        }
        else
        {
            soundManager.PlaySoundEffect(SoundEffects.GetHit);
            soundManager.FlashScreen();
            // Uses the public damage field, not DamagePerSecond. Each wrong press deals damage
            // again, so repeated wrong guesses add up.
            dealDamageToPlayer(damage);
        }
    }
}
