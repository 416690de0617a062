/*
 * A Reward that shows a chest with random overlays and is a mimic half the time. Opening it heals
 * the player by 15 if it is a normal chest, or costs 50 and flashes the screen if it is a mimic;
 * either way onDone follows. Leave just calls onDone. Overlay choice runs in passes sharing one
 * counter. Mimic overlays come first and appear only on a mimic, with at least one forced on.
 * Chest overlays then take the remaining slots, and a top-up pass fills up to maxAmountOfOverlays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestReward : Reward
{
    public bool isMimic;
    public SpriteRenderer[] chestOverlays;
    public SpriteRenderer[] mimicOverlays;
    private List<SpriteRenderer> chestSprites;
    private List<SpriteRenderer> mimicSprites;
    public int maxAmountOfOverlays = 4;
    public int percentageChanceToAppear = 80;//Chance in percent of an overlay being visible.


    private GameController soundManager;

 

    /// <summary>
    /// The sound manager is only used when the chest is opened.
    /// </summary>
    private void Start()
    {
        soundManager = GameObject.Find("gameController").GetComponent<GameController>();
    }

    /// <summary>
    /// Copies the inspector arrays into lists that RandomizeReward iterates and indexes.
    /// </summary>
    protected override void InitSprites() {
	    chestSprites = new List<SpriteRenderer>();
        for (int i = 0; i < chestOverlays.Length; ++i) chestSprites.Add(chestOverlays[i]);
        mimicSprites = new List<SpriteRenderer>();
        for (int i = 0; i < mimicOverlays.Length; ++i) mimicSprites.Add(mimicOverlays[i]);
    }

    protected override void RandomizeReward() 
    {
	    
	    var amountOfOverlays = 0;
	    Debug.Log("Created a chest reward");
	    // Next(0, 2) yields 0 or 1, so a mimic is drawn with about even odds.
	    isMimic = RandomHelper.Random.Next(0, 2) == 1;
	    foreach (var currentMimicSprite in mimicSprites)//For all mimic Sprites
	    {
		    // Next(0, 100) yields 0–99, so with 80 the values 0–79 pass, which is 80 out of 100.
		    var isEnabled = RandomHelper.Random.Next(0, 100) < percentageChanceToAppear;//If random value lower than percentage chance
		    // For a normal chest this is always false, so every mimic overlay is switched off.
		    if (isEnabled && amountOfOverlays < maxAmountOfOverlays && isMimic)//and there is enough slots available
		    {
			    amountOfOverlays++;
			    Debug.Log("Added element first run");
			    currentMimicSprite.gameObject.SetActive(true);
		    }
		    else
		    {
			    Debug.Log("deactive element first run");
			    currentMimicSprite.gameObject.SetActive(false);
		    }
	    }

	    // Forces one mimic overlay on, so a mimic always shows at least one. This needs
	    // mimicOverlays to be non-empty.
	    if (amountOfOverlays <= 0 && isMimic)//Make sure there is at least one overlay visible.
	    {
		    mimicSprites[RandomHelper.Random.Next(0, mimicSprites.Count)].gameObject.SetActive(true);
		    amountOfOverlays++;
			Debug.Log("Added element for necessity");
	    }
	    

	    foreach (var currentChestSprite in chestSprites)//For all chest Sprites
	    {
		    var isEnabled = RandomHelper.Random.Next(0, 100) < percentageChanceToAppear;
		    // Mimic overlays have already used slots, so chest overlays only get what is left.
		    if (isEnabled && amountOfOverlays < maxAmountOfOverlays)//If there is enough slots available
		    {
			    amountOfOverlays++;
			    Debug.Log("Added element second run");
			    currentChestSprite.gameObject.SetActive(true);
		    }
		    else
		    {
			    Debug.Log("Removed element second run");
			    currentChestSprite.gameObject.SetActive(false);
		    }
		    
	    }

	    // Turns on hidden chest overlays in list order until the cap is reached. So when there are
	    // enough chest overlays the total always ends at maxAmountOfOverlays, and the random rolls
	    // only decide which ones appear. Example: cap 4, one mimic overlay, two chest overlays
	    // from the roll; the first hidden chest overlay brings the total to 4.
	    if (amountOfOverlays < maxAmountOfOverlays)//if there are element missing, add more
	    {
		    foreach (var spriteRenderer in chestSprites)
		    {
			    if(amountOfOverlays >= maxAmountOfOverlays) break;//if there are enough elements break
			    if(!spriteRenderer.gameObject.activeSelf)
			    {
				    spriteRenderer.gameObject.SetActive(true);
				    Debug.Log("Added element for filling up");
				    amountOfOverlays++;
			    }
		    }
	    }
    }

    protected override UserButton[] GetButtons() {
        return new UserButton[] {
            new UserActionButton("Open!", () => Open()),
            new UserActionButton("Leave", () => onDone()),
        };
    }

    private void Open() {
	    // The outcome depends only on isMimic, which was fixed when the reward was randomized.
	    if(!isMimic) FinishWithPlayerHealthAdded();
	    else FinishWithPlayerHealthSubtracted();
    }

    private void FinishWithPlayerHealthAdded() {
	    soundManager.PlaySoundEffect(SoundEffects.OpenGoodChest);
	    soundManager.FlashGreen();
	    // Health changes before onDone hands control back.
	    modifyPlayerHealth(15);
        onDone();
    }
    
    private void FinishWithPlayerHealthSubtracted() {
	    soundManager.PlaySoundEffect(SoundEffects.OpenBadChest);
	    soundManager.FlashScreen();
	    modifyPlayerHealth(-50);
        onDone();
    }
}
