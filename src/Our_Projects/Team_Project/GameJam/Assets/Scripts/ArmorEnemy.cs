/*
 * An enemy beaten in three steps. RandomizeEnemy picks a helmet colour, plus one vertical and one
 * horizontal determination symbol, and places them on two of four shield slots with filler symbols
 * on the others. Step one: the breaking spell must equal symbolBreakingSpells[vertical,
 * horizontal]; this drops the shield, tints the body gold, remembers the spell and swaps in imbue
 * buttons. Step two: the imbue element must match the current background part; this tints the body
 * to the helmet colour and brings back the breaking buttons. Step three: the final spell is judged
 * against the helmet colour and the step-one spell. Each wrong choice deals damage at once.
 */
using UnityEngine;
using System;

public class ArmorEnemy : Enemy
{	
	/// <summary>
	/// Values index the Symbols array; InitSprites assigns each by name, so every member needs a
	/// line there.
	/// </summary>
	private enum ShieldSymbol
	{
		SymbolMagnemite,
		SymbolSpider,
		SymbolGalaxy,
		SymbolMask,
		SymbolChain,
		SymbolZigZag,

		SymbolEyes,
		SymbolWalking,
		SymbolMachine,
		SymbolSuperSide,

		SymbolAtom,
		SymbolBikini,
		SymbolSpiral,
		SymbolCrossCircle,

		SymbolTelephone,
		SymbolCell,
		SymbolHand,
		SymbolHat,
		SymbolPP,
		SymbolGlasses
	}

	public Sprite SymbolMagnemite,
		SymbolSpider,
		SymbolGalaxy,
		SymbolMask,
		SymbolChain,
		SymbolZigZag,
		SymbolEyes,
		SymbolWalking,
		SymbolMachine,
		SymbolSuperSide,
		SymbolAtom,
		SymbolBikini,
		SymbolSpiral,
		SymbolCrossCircle,
		SymbolTelephone,
		SymbolCell,
		SymbolHand,
		SymbolHat,
		SymbolPP,
		SymbolGlasses;

	private Sprite[] Symbols;

	public GameObject SymbolsContainer;
	public SpriteRenderer SymbolZeroSprite;
	public SpriteRenderer SymbolOneSprite;
	public SpriteRenderer SymbolTwoSprite;
	public SpriteRenderer SymbolThreeSprite;
	/// <summary>
	/// These are indices into the vertical and horizontal arrays, not ShieldSymbol values, and they
	/// also serve as row and column into symbolBreakingSpells.
	/// </summary>
	private int chosenVerticalDeterminationSymbol;
	private int chosenHorizontalDeterminationSymbol;

	public SpriteRenderer WithShieldSprite,	GreyscaleSprite;
	public int damage;
	private GameController soundManager;
	private enum BreakingSpell
	{
		Arcane,
		Kinetic,
		Forceful,
		Dispelling

	}
	/// <summary>
	/// Three entries, one per row of symbolBreakingSpells; the table's 3×5 shape must match the
	/// lengths of these two arrays.
	/// </summary>
	ShieldSymbol[] verticalDeterminationSymbols = { ShieldSymbol.SymbolMask, ShieldSymbol.SymbolSpiral,  ShieldSymbol.SymbolZigZag};

	/// <summary>
	/// Five entries, one per column. Example: Spiral (vertical 1) with Chain (horizontal 2) gives
	/// row 1, column 2, which is Dispelling. The three symbol groups together cover all twenty
	/// ShieldSymbol values with no overlap, so a filler can never show a determination symbol.
	/// </summary>
	ShieldSymbol[] horizontalDeterminationSymbols = { ShieldSymbol.SymbolAtom, ShieldSymbol.SymbolBikini, ShieldSymbol.SymbolChain, ShieldSymbol.SymbolCrossCircle, ShieldSymbol.SymbolMagnemite };

	//vert: horz
	BreakingSpell[,] symbolBreakingSpells = {{BreakingSpell.Arcane, BreakingSpell.Kinetic, BreakingSpell.Forceful, BreakingSpell.Dispelling, BreakingSpell.Forceful},
		{BreakingSpell.Forceful, BreakingSpell.Arcane, BreakingSpell.Dispelling, BreakingSpell.Kinetic, BreakingSpell.Dispelling},
		{BreakingSpell.Dispelling, BreakingSpell.Kinetic, BreakingSpell.Forceful, BreakingSpell.Kinetic, BreakingSpell.Arcane}};

	//symbols that are not part of the determination
	ShieldSymbol[] nonDeterminationSymbols = { ShieldSymbol.SymbolSpider, ShieldSymbol.SymbolGalaxy, ShieldSymbol.SymbolEyes, ShieldSymbol.SymbolWalking, ShieldSymbol.SymbolMachine, ShieldSymbol.SymbolSuperSide,  ShieldSymbol.SymbolTelephone, ShieldSymbol.SymbolCell, ShieldSymbol.SymbolHand, ShieldSymbol.SymbolHat, ShieldSymbol.SymbolPP, ShieldSymbol.SymbolGlasses };

	/// <summary>
	/// The state only moves forward: NothingBroken, then ShieldBroken, then HelmetImbued.
	/// </summary>
	private DefeatState currentDefeatState = DefeatState.NothingBroken;
	private enum DefeatState { NothingBroken, ShieldBroken, HelmetImbued }

	private enum HelmetColor
	{
		Red,
		Blue,
		White,
		Green
	}

	/// <summary>
	/// Kept from step one because the final check in UseBreakingSpell depends on it.
	/// </summary>
	private BreakingSpell breakingSpellUsedForShield;
	private HelmetColor helmetColor;

	/// <summary>
	/// Looks up the object named "gameController" for sounds and screen flashes.
	/// </summary>
	private void Start()
	{
		soundManager = GameObject.Find("gameController").GetComponent<GameController>();
	}

	protected override void InitSprites()
	{
		Symbols = new Sprite[Enum.GetNames(typeof(ShieldSymbol)).Length];
		Symbols[(int)ShieldSymbol.SymbolMagnemite] = SymbolMagnemite;
		Symbols[(int)ShieldSymbol.SymbolSpider] = SymbolSpider;
		Symbols[(int)ShieldSymbol.SymbolGalaxy] = SymbolGalaxy;
		Symbols[(int)ShieldSymbol.SymbolMask] = SymbolMask;
		Symbols[(int)ShieldSymbol.SymbolChain] = SymbolChain;
		Symbols[(int)ShieldSymbol.SymbolZigZag] = SymbolZigZag;
		Symbols[(int)ShieldSymbol.SymbolEyes] = SymbolEyes;
		Symbols[(int)ShieldSymbol.SymbolWalking] = SymbolWalking;
		Symbols[(int)ShieldSymbol.SymbolMachine] = SymbolMachine;
		Symbols[(int)ShieldSymbol.SymbolSuperSide] = SymbolSuperSide;
		Symbols[(int)ShieldSymbol.SymbolAtom] = SymbolAtom;
		Symbols[(int)ShieldSymbol.SymbolBikini] = SymbolBikini;
		Symbols[(int)ShieldSymbol.SymbolSpiral] = SymbolSpiral;
		Symbols[(int)ShieldSymbol.SymbolCrossCircle] = SymbolCrossCircle;
		Symbols[(int)ShieldSymbol.SymbolTelephone] = SymbolTelephone;
		Symbols[(int)ShieldSymbol.SymbolCell] = SymbolCell;
		Symbols[(int)ShieldSymbol.SymbolHand] = SymbolHand;
		Symbols[(int)ShieldSymbol.SymbolHat] = SymbolHat;
		Symbols[(int)ShieldSymbol.SymbolPP] = SymbolPP;
		Symbols[(int)ShieldSymbol.SymbolGlasses] = SymbolGlasses;
	}

	protected override void RandomizeEnemy()
	{
		//determine helmet
		helmetColor = (HelmetColor) RandomHelper.Random.Next(Enum.GetNames(typeof(HelmetColor)).Length);

		//determine symbol to defeat shield
		chosenVerticalDeterminationSymbol = RandomHelper.Random.Next(verticalDeterminationSymbols.Length);
		chosenHorizontalDeterminationSymbol = RandomHelper.Random.Next(horizontalDeterminationSymbols.Length);

		//randomize symbols

		//array with all symbol positions
		SpriteRenderer[] symbolsWithPositions =
		{
			SymbolZeroSprite,
			SymbolOneSprite,
			SymbolTwoSprite,
			SymbolThreeSprite
		};
		//where to put the determination symbols
		int verticalIndex = RandomHelper.Random.Next(symbolsWithPositions.Length);
		// Adds an offset of 1 to 3 before wrapping, so the horizontal slot never equals the
		// vertical one. Example: vertical 3 and Next returns 2, so (3 + 1 + 2) % 4 = 2.
		int horizontalIndex = (verticalIndex + 1 // to get a random value from the three other indexes
			+ RandomHelper.Random.Next(symbolsWithPositions.Length - 1)) % symbolsWithPositions.Length;

		for (int i = 0; i < symbolsWithPositions.Length; ++i)
		{
			if (i == verticalIndex)
			{
				symbolsWithPositions[i].sprite = Symbols[(int) verticalDeterminationSymbols[chosenVerticalDeterminationSymbol]];
			}
			else if (i == horizontalIndex)
			{
				symbolsWithPositions[i].sprite = Symbols[(int) horizontalDeterminationSymbols[chosenHorizontalDeterminationSymbol]];
			}
			else
			{
				// Fillers are drawn independently, so two filler slots can show the same symbol.
				symbolsWithPositions[i].sprite = Symbols[(int) nonDeterminationSymbols[RandomHelper.Random.Next(nonDeterminationSymbols.Length)]];
			}

		}

		// Sets the passive drain that Enemy.Update applies every frame.
		DamagePerSecond = 1f;
	}

	/// <summary>
	/// Buttons depend on the current state; every successful step calls resubmitButtons with a
	/// fresh set. The first call, from Initiate, sees NothingBroken.
	/// </summary>
	protected override UserButton[] GetButtons() {
		switch (currentDefeatState) {
			case DefeatState.NothingBroken:
			case DefeatState.HelmetImbued:
				return new UserButton[] {
					new UserActionButton("Arcane Breaking", () => UseBreakingSpell(BreakingSpell.Arcane)),
					new UserActionButton("Kinetic Breaking", () => UseBreakingSpell(BreakingSpell.Kinetic)),
					new UserActionButton("Forceful Breaking", () => UseBreakingSpell(BreakingSpell.Forceful)),
					new UserActionButton("Dispelling", () => UseBreakingSpell(BreakingSpell.Dispelling))
				};
			case DefeatState.ShieldBroken:
				return new UserButton[] {
					new UserActionButton("Imbue Fire", () => ImbueFire()),
					new UserActionButton("Imbue Water", () => ImbueWater()),
					new UserActionButton("Imbue Air", () => ImbueAir()),
					new UserActionButton("Imbue Earth", () => ImbueEarth())
				};
		}
		return new UserButton[] {};
	}

	private Background.BackgroundParts GetEnvironment()
	{
		// Reads whichever Background is currently registered, so a transition changes the element
		// required for imbuing.
		return GameController.Instance.Background.part;
	}

	private void UseBreakingSpell(BreakingSpell spell)
	{
		switch (currentDefeatState) {
			case DefeatState.NothingBroken: //first defeat
				BreakingSpell vorgegebeneSpell = symbolBreakingSpells[chosenVerticalDeterminationSymbol, chosenHorizontalDeterminationSymbol];
				if (vorgegebeneSpell == spell) {
					WithShieldSprite.gameObject.SetActive(false);
					SymbolsContainer.SetActive(false);
					// The gold tint marks the shield as broken until imbuing recolours the body.
					GreyscaleSprite.color = new Color(231f/255f, 194f/255f, 68f/255f);
					breakingSpellUsedForShield = spell;
					currentDefeatState = DefeatState.ShieldBroken;
					soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
					Camera.main.GetComponent<Screenshake>().StartShake(10);
					// Replaces the on-screen buttons with the imbue choices for the ShieldBroken
					// state.
					resubmitButtons(GetButtons());
				} else {
					// A one-off hit of the damage field, separate from the per-frame drain.
					dealDamageToPlayer(damage);
					soundManager.PlaySoundEffect(SoundEffects.GetHit);
					soundManager.FlashScreen();
				}
				break;
			// In play this is reached from HelmetImbued, because ShieldBroken shows only imbue
			// buttons.
			default: //second defeat
				BreakingSpell spellToBeat;
				switch (helmetColor) {
					case HelmetColor.Red: spellToBeat = BreakingSpell.Arcane; break;
					case HelmetColor.Blue: spellToBeat = BreakingSpell.Dispelling; break;
					case HelmetColor.White: spellToBeat = BreakingSpell.Forceful; break;
					case HelmetColor.Green: spellToBeat = BreakingSpell.Kinetic; break;
					default: spellToBeat = BreakingSpell.Arcane; break;
				}
				// Exactly one of the shield spell and this spell may equal spellToBeat. Example:
				// with a red helmet spellToBeat is Arcane. If the shield was broken with Kinetic,
				// only Arcane wins now; if it was broken with Arcane, any spell except Arcane
				// wins.
				if ((breakingSpellUsedForShield != spellToBeat && spell == spellToBeat) || breakingSpellUsedForShield == spellToBeat && spell != spellToBeat) {
					onSlain();
					soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
				} else {
					dealDamageToPlayer(damage);
					soundManager.PlaySoundEffect(SoundEffects.GetHit);
					soundManager.FlashScreen();
				}
				break;
		}
	}

	private void SetBodyColorToImbued() {
		// Indexed by HelmetColor, so after imbuing the body shows the helmet's colour.
		Color[] colors = new Color[Enum.GetNames(typeof(HelmetColor)).Length];
		colors[(int) HelmetColor.Red] = new Color(145f/255f, 40f/255f, 40f/255f);
		colors[(int) HelmetColor.Blue] = new Color(100f/255f, 130f/255f, 230f/255f);
		colors[(int) HelmetColor.Green] = new Color(40f/255f, 120f/255f, 50f/255f);
		colors[(int) HelmetColor.White] = new Color(1f, 1f, 1f);
		Color c = colors[(int) helmetColor];
		GreyscaleSprite.color = c;
	}

	private void ImbueFire()
	{
		// The element and environment pairs are Fire–Cobweb, Water–Skull, Air–Footsteps and
		// Earth–Banner. A mismatch only deals damage and leaves the state as it is.
		if (GetEnvironment() == Background.BackgroundParts.Cobweb) {
			SetBodyColorToImbued();
			currentDefeatState = DefeatState.HelmetImbued;
			soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
			Camera.main.GetComponent<Screenshake>().StartShake(10);
			resubmitButtons(GetButtons());
		} else {
			dealDamageToPlayer(damage);
			soundManager.PlaySoundEffect(SoundEffects.GetHit);
			soundManager.FlashScreen();
		}
	}

	private void ImbueWater()
	{
		if (GetEnvironment() == Background.BackgroundParts.Skull) {
			SetBodyColorToImbued();
			currentDefeatState = DefeatState.HelmetImbued;
			soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
			Camera.main.GetComponent<Screenshake>().StartShake(10);
			resubmitButtons(GetButtons());
		} else {
			dealDamageToPlayer(damage);
			soundManager.PlaySoundEffect(SoundEffects.GetHit);
			soundManager.FlashScreen();
		}
	}

	private void ImbueAir()
	{
		if (GetEnvironment() == Background.BackgroundParts.Footsteps) {
			SetBodyColorToImbued();
			currentDefeatState = DefeatState.HelmetImbued;
			soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
			Camera.main.GetComponent<Screenshake>().StartShake(10);
			resubmitButtons(GetButtons());
		} else {
			dealDamageToPlayer(damage);
			soundManager.PlaySoundEffect(SoundEffects.GetHit);
			soundManager.FlashScreen();
		}
	}


	private void ImbueEarth()
	{
		if (GetEnvironment() == Background.BackgroundParts.Banner) {
			SetBodyColorToImbued();
			currentDefeatState = DefeatState.HelmetImbued;
			soundManager.PlaySoundEffect(SoundEffects.DefeatEnemy);
			Camera.main.GetComponent<Screenshake>().StartShake(10);
			resubmitButtons(GetButtons());
		} else {
			dealDamageToPlayer(damage);
			soundManager.PlaySoundEffect(SoundEffects.GetHit);
			soundManager.FlashScreen();
		}
	}
}
