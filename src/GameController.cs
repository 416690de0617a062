using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Central controller for one play session: main menu, the chain of enemies with a reward between
/// each pair, player health, background music state and all sound effects.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static GameController Instance;
    /// <summary>
    /// het aantal levens dat de speler maximaal kan hebben
    /// </summary>
    public float MaxPlayerHealth;
    //het aantal vijanden dat in het spel zitten
    public int TotalEnemyCount;

    private float playerHealth;
    /// <summary>
    /// Starts at -1 and is raised after each enemy spawns, so the first enemy is 0. With
    /// TotalEnemyCount 5, the fifth enemy has index 4 and its death wins the game.
    /// </summary>
    private int currentEnemyIndex;
    private Enemy currentEnemy;
    private Reward currentReward;

    /// <summary>
    /// het element dat het aantal levens van de speler aangeeft op de healthUI
    /// </summary>
    public Slider HealthSlider;
    /// <summary>
    /// het element dat het aantal levens van de speler aangeeft als tekst op de healthUI
    /// </summary>
    public Text HealthText;

    /// <summary>
    /// het object die het veranderen van knoppen beheerd
    /// </summary>
    public ButtonNavigation ButtonNavigation;

    /// <summary>
    /// De vijandsoorten waaruit opeenvolgend gekozen wordt
    /// </summary>
    public Enemy[] ChoosableEnemyTypes;

    /// <summary>
    /// De vreugdesoorten waaruit opeenvolgend gekozen wordt
    /// </summary>
    public Reward[] ChoosableRewardTypes;

    /// <summary>
    /// De achtergrond van het spel
    /// </summary>
    public Background Background;

    /// <summary>
    /// De hoeveelheid tijd dat de speler heeft in een vreugde-positie
    /// </summary>
    public float RewardTime;
    /// <summary>
    /// Counts down in Update only while isOnReward is true. It is reset to RewardTime each time a
    /// reward is created.
    /// </summary>
    private float rewardTimeLeft;
    /// <summary>
    /// Het text-object dat weergeeft hoeveel tijd er over is totdat de vreugde voorbij is
    /// </summary>
    public Text RewardText;

    /// <summary>
    /// True from CreateNewReward until RewardFinished. While true, Update runs the reward timer and
    /// keeps the music away from the End state.
    /// </summary>
    private bool isOnReward;

    public Text PowerUpText;

    /// <summary>
    /// De source van alle achtergrondmuziek in het spel
    /// </summary>
    public AudioSource backgroundMusicSource;

    /// <summary>
    /// De intro-achtergrondmuziek
    /// </summary>
    public AudioClip introClip;

    /// <summary>
    /// De loop-achtergrondmuziek
    /// </summary>
    public AudioClip loopClip;

    /// <summary>
    /// De end-achtergrondmuziek
    /// </summary>
    public AudioClip endClip;

    /// <summary>
    /// the SoundEffectPlayer from the soundmanager object
    /// </summary>
    public AudioSource soundEffectSource;

    /// <summary>
    /// The sound clip that is played when the player clicks on a button
    /// </summary>
    public AudioClip clickClip;

    /// <summary>
    /// The sound clip that is played when the player is assaulted
    /// </summary>
    public AudioClip getHitClip;

    /// <summary>
    /// The sound clip that is played when the player picks up a healing potion
    /// </summary>
    public AudioClip healPotionClip;

    /// <summary>
    /// The sound clip that is played when the player picks up a potion of another type than healing
    /// </summary>
    public AudioClip drinkPotionClip;

    /// <summary>
    /// The sound effect played when the player wins a battle against an enemy
    /// </summary>
    public AudioClip defeatEnemyClip;

    /// <summary>
    /// the sound clip played when the player throws a potion as a weapon
    /// </summary>
    public AudioClip throwBottleClip;

    /// <summary>
    /// the sound clip played when a power up is activated
    /// </summary>
    public AudioClip powerUpClip;

    /// <summary>
    /// the sound clip played when a power up is deactivated
    /// </summary>
    public AudioClip powerDownClip;

    /// <summary>
    /// the sound clip played when a chest is opened
    /// </summary>
    public AudioClip openChestClip;

    /// <summary>
    /// The image that is used to flash the screen when the player is hurt
    /// </summary>
    public Image damageImage;
    /// <summary>
    /// Raised by FlashScreen or FlashGreen and cleared at the end of every Update, so the full tint
    /// is applied for one frame before fading.
    /// </summary>
    private bool flash;

    /// <summary>
    /// the canvas that contains all interaction elements
    /// </summary>
    public Canvas interactionCanvas;
    /// <summary>
    /// the canvas that contains all health elements
    /// </summary>
    public Canvas healthCanvas;
    /// <summary>
    /// the canvas that contains all menu elements
    /// </summary>
    public Canvas menuCanvas;
    /// <summary>
    /// starts a new game where a match is played
    /// </summary>
    public Button startButton;
    /// <summary>
    /// Gates the low-health music switch in Update, so menu, win and lose screens never trigger the
    /// End music.
    /// </summary>
    private bool gameStarted;
    /// <summary>
    /// the panel containing the text that is shown when the player has lost
    /// </summary>
    public GameObject losePanel;
    /// <summary>
    /// the button that is visible after losing
    /// </summary>
    public Button loseButton;
    /// <summary>
    /// the panel containing the text that is shown when the player has won
    /// </summary>
    public GameObject winPanel;
    /// <summary>
    /// the button that is visible after winning
    /// </summary>
    public Button winButton;

    /// <summary>
    /// the music that is played when the player has won
    /// </summary>
    public AudioClip winClip;

    /// <summary>
    /// Buffed is tested first in CreateNewEnemy, so if both flags are set the enemy gets the 1.3
    /// factor, not 0.7.
    /// </summary>
    private bool nextEnemyIsBuffed = false;
    private bool nextEnemyIsDebuffed = false;

    /// <summary>
    /// the states the music can be in
    /// </summary>
    private enum MusicStates
    {
        /// <summary>
        /// the intro music
        /// </summary>
        Intro,
        /// <summary>
        /// Reward is handled like Intro when nothing is playing: the intro clip is started again
        /// and the state moves to Loop.
        /// </summary>
        Loop,
        End,
        Reward,
        /// <summary>
        /// Update has no branch for Defeat or Victory, so no new clip is started in those states
        /// once the current one stops.
        /// </summary>
        Defeat,
        Victory
    };
    //the current state of the music 
    private MusicStates musicState = MusicStates.Intro;

    /// <summary>
    /// the speed of the flashning of the screen
    /// </summary>
    private float flashSpeed = 5f;

    /// <summary>
    /// the colour of the flashing of the screen
    /// </summary>
    private Color flashColour = new Color(1f, 0f, 0f, 0.1f);

    /// <summary>
    /// Determines if a reward is good or bad
    /// </summary>
    public enum Buff
    {
        /// <summary>
        /// makes the enemy stronger
        /// </summary>
        Buff,
        /// <summary>
        /// makes the enemy weaker
        /// </summary>
        Debuff
    }

    /// <summary>
    /// Initializes the game
    /// </summary>
    void Start()
    {
        // Assigned here rather than in Awake, so other objects should not read Instance in their
        // own Awake.
        Instance = this;
        // Keeps Update running when the window loses focus, so the reward countdown and music keep
        // going in the background.
        Application.runInBackground = true;

        //make the buttons make a clicking sound
        startButton.onClick.AddListener(() => PlaySoundEffect(SoundEffects.Click));
        // Listeners run in the order added, so the screen switch happens before the click sound
        // starts.
        loseButton.onClick.AddListener(MainMenu);
        loseButton.onClick.AddListener(() => PlaySoundEffect(SoundEffects.Click));
        winButton.onClick.AddListener(MainMenu);
        winButton.onClick.AddListener(() => PlaySoundEffect(SoundEffects.Click));

        //start on the main menu
        MainMenu();
    }

    /// <summary>
    /// Per-frame work: health UI, music state machine, screen flash fade and reward countdown.
    /// </summary>
    void Update()
    {
        //convert the player's amount of health to zero to one domain for the slider
        HealthSlider.value = playerHealth / MaxPlayerHealth;
        //set the text indicator of player health to a rounded version of the player health
        HealthText.text = "Health: " + Math.Floor(playerHealth);

        //if the player is nearly dead and no rewards are going on, play the end music
        if (playerHealth <= 9f && musicState != MusicStates.End && gameStarted && !isOnReward)
        {
            // Stopping here makes isPlaying false, so the block below starts the end clip in this
            // same frame. The threshold is 9 health.
            musicState = MusicStates.End;
            backgroundMusicSource.loop = false;
            backgroundMusicSource.Stop();
        }

        //if there is no music playing, update the track to the current stage
        if (!backgroundMusicSource.isPlaying)
        {
            //play the intro music
            if (musicState == MusicStates.Intro || musicState == MusicStates.Reward)
            {
                // The intro plays once; after it ends the Loop state swaps in the looping clip.
                backgroundMusicSource.clip = introClip;
                backgroundMusicSource.loop = false;
                backgroundMusicSource.Play();
                musicState = MusicStates.Loop;
            }
            //play the loop music
            else if (musicState == MusicStates.Loop)
            {
                backgroundMusicSource.clip = loopClip;
                backgroundMusicSource.loop = true;
                backgroundMusicSource.Play();
            }
            //play the end music
            else if (musicState == MusicStates.End)
            {
                // Loop was already turned off when entering End, so the end clip plays once and
                // then restarts on a later frame while the state stays End.
                backgroundMusicSource.clip = endClip;
                backgroundMusicSource.Play();
            }
        }

        //if the player was ressurected or a reward is going on, return to loop or intro depending on the current clip
        if (((playerHealth > 9f && musicState == MusicStates.End) || isOnReward) && gameStarted)
            if (backgroundMusicSource.clip == introClip)
                musicState = MusicStates.Loop;
            else
                musicState = MusicStates.Intro;


        //if the screen is flashing, give it a red tint
        if (flash)
        {
            // FlashScreen and FlashGreen replace the default faint red with fully opaque colours.
            damageImage.color = flashColour;
        }
        //if not, lerp it to clear
        else
        {
            // Moves a fraction flashSpeed * deltaTime of the remaining distance each frame. At 60
            // fps that is 5/60, about 8%, so the tint fades over roughly a second.
            damageImage.color = Color.Lerp(damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
        }

        //make sure that the screen is only flashing for one frame
        flash = false;

        //if there is a reward going on, lower the reward timer and adjust the timer text
        if (isOnReward)
        {
            // The text rounds up, so 2.3 s left shows as "3s" and 0.4 s shows as "1s".
            rewardTimeLeft -= Time.deltaTime;
            if (currentReward is ChestReward)
                RewardText.text = "A chest! It could a mimic! Will you open it or leave it? Be quick! The next monster will be here in " + Math.Ceiling(rewardTimeLeft) + "s";
            else
                RewardText.text = "A potion! Drink it or throw it at the next enemy? Be quick! It'll be here in " + Math.Ceiling(rewardTimeLeft) + "s";

            //if there is no time left, finish the reward
            if (rewardTimeLeft < 0)
            {
                // Running out of time ends the reward the same way as making a choice.
                // RewardFinished clears isOnReward, so this fires only once.
                RewardFinished();
            }
        }
    }

    /// <summary>
    /// returns to the main menu
    /// </summary>
    private void MainMenu()
    {
        //stop all music
        backgroundMusicSource.Stop();
        // Stop plus Intro makes Update restart the intro clip as soon as the next game sets music
        // going.
        musicState = MusicStates.Intro;

        //make sure the game is not started anymore
        gameStarted = false;

        //make the lose and win panel invisible
        losePanel.SetActive(false);
        winPanel.SetActive(false);

        //make the interaction and health ui invisible and the menu ui visible
        interactionCanvas.gameObject.SetActive(false);
        healthCanvas.gameObject.SetActive(false);
        // Menu visible alone; the next game starts through StartGame.
        menuCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// starts a game from the main menu
    /// </summary>
    public void StartGame()
    {
        //make the interaction and health ui visible and the menu ui invisible
        interactionCanvas.gameObject.SetActive(true);
        // The UI is switched before ResetGame so the first enemy's buttons land on an active
        // canvas.
        healthCanvas.gameObject.SetActive(true);
        menuCanvas.gameObject.SetActive(false);

        //make sure the game has started
        gameStarted = true;

        //reset the game so the battle can start
        ResetGame();
    }

    /// <summary>
    /// activates the losing process
    /// </summary>
    void LoseGame()
    {
        //flash the screen and play the get hit sound effect
        FlashScreen();
        // The same flash and hit sound as a wrong answer, so the killing blow looks like any other
        // hit.
        PlaySoundEffect(SoundEffects.GetHit);

        //destroy the current enemy 
        if (currentEnemy != null)
            Destroy(currentEnemy.gameObject);

        //make the game officially not started
        gameStarted = false;

        //disable the interaction ui and show the lose panel
        interactionCanvas.gameObject.SetActive(false);
        // Only the interaction canvas is hidden; the health canvas stays up behind the lose panel.
        losePanel.SetActive(true);

        //play the defeat clip
        musicState = MusicStates.Defeat;
    }

    /// <summary>
    /// activates the winning process
    /// </summary>
    void WinGame()
    {
        //make the game not started
        gameStarted = false;

        //disable the interaction ui and show the winning panel
        interactionCanvas.gameObject.SetActive(false);
        winPanel.SetActive(true);

        //play the win music and stop looping
        backgroundMusicSource.clip = winClip;
        // Loop is read during playback, so clearing it after Play still stops the win clip at its
        // end.
        backgroundMusicSource.Play();
        backgroundMusicSource.loop = false;
        musicState = MusicStates.Victory;
    }

    /// <summary>
    /// resets all variables and starts a battle
    /// </summary>
    void ResetGame()
    {
        //reset the player's health
        playerHealth = MaxPlayerHealth;
        //rest the current enemy index back to -1 so that when it gets incremented it'll be 0 for the first enemy
        currentEnemyIndex = -1;
        //make the game not have a reward
        isOnReward = false;
        //disable the text indicator for the reward chest/potion
        RewardText.gameObject.SetActive(false);
        //disable the text indicator for ther reward powerup/powerdown
        PowerUpText.gameObject.SetActive(false);
        // go to the next room
        ProceedToNextRoom();
    }

    /// <summary>
    /// Each room is a background transition followed by a fresh enemy; used for the first fight and
    /// after every reward.
    /// </summary>
    void ProceedToNextRoom()
    {
        Background.CreateTransition();
        CreateNewEnemy();
    }

    /// <summary>
    /// Spawns a random enemy type, applies any pending buff or debuff, and hands its buttons to
    /// navigation.
    /// </summary>
    void CreateNewEnemy()
    {
        //create a random enemy at the origin
        int randomEnemy = RandomHelper.Random.Next(ChoosableEnemyTypes.Length);
        // Next(n) returns 0..n-1. An empty ChoosableEnemyTypes gives Next(0) = 0, and indexing the
        // empty array then throws.
        currentEnemy = Instantiate(ChoosableEnemyTypes[randomEnemy], new Vector3(0, 0, 0), Quaternion.identity);
        //initialize it by letting it give user actions and get assigned methods
        currentEnemy.Initiate(() =>
        {
            EnemyDies();
        }, (float f) =>
        {
            EnemyDoesDamage(f);
        }, nextEnemyIsBuffed ? 1.3f : nextEnemyIsDebuffed ? 0.7f : 1, (UserButton[] bs) => { ButtonNavigation.Initiate(bs); });
        //the buff or debuff only applies to this enemy
        nextEnemyIsBuffed = false;
        // Cleared after Initiate so a potion effect applies only to the one enemy that follows it.
        nextEnemyIsDebuffed = false;
        //let the button navigation be loaded with the user buttons the enemy provides
        ButtonNavigation.Initiate(currentEnemy.Buttons);
        //increment the current enemy index
        currentEnemyIndex++;
    }

    //to be called when a enemy is hurting the player
    void EnemyDoesDamage(float damage)
    {
        //lower the player's health with the damage dealt
        playerHealth -= damage;
        // The value can go below zero. LoseGame runs on the hit that crosses 0.
        if (playerHealth <= 0f)
        {
            LoseGame();
            Debug.Log("you lost");
        }
    }

    //to be called when the user handled the enemy properly
    void EnemyDies()
    {
        //screenshake with magnitude 10
        Camera.main.GetComponent<Screenshake>().StartShake(10);
        //destroy the current enemy
        Destroy(currentEnemy.gameObject);

        //if the current enemy is the last enemy, end the game
        if (currentEnemyIndex >= TotalEnemyCount - 1)
        {
            // Compared with TotalEnemyCount - 1 because the index is zero-based.
            WinGame();
            Debug.Log("you won");
        }
        //if there are more enemies, create a reward first
        else
        {
            // A reward always sits between two enemies, so a game with N enemies has N - 1
            // rewards.
            CreateNewReward();
        }
    }

    /// <summary>
    /// Starts a timed reward: resets the timer, picks a random reward type and wires its effects
    /// back into this controller.
    /// </summary>
    void CreateNewReward()
    {
        //let the music switch to reward music
        musicState = MusicStates.Reward;
        //reset the reward time left
        rewardTimeLeft = RewardTime;

        //choose a random reward type
        int index = RandomHelper.Random.Next(ChoosableRewardTypes.Length);

        //make it known that there is a reward going on, activate reward text and deactivate powerdown text
        isOnReward = true;
        RewardText.gameObject.SetActive(true);
        // Any power-up message from the previous reward is hidden while the new choice is on
        // screen.
        PowerUpText.gameObject.SetActive(false);

        //create the reward at the startup position
        currentReward = Instantiate(ChoosableRewardTypes[index], new Vector3(0, 1f, 0), Quaternion.identity);
        // initialize it by passing methods to it
        currentReward.Initiate(() =>
        {
            RewardFinished();
        }, (int h) =>
        {
            // Healing is capped at the maximum. With health 8, h = 5 and max 10, health becomes
            // 10, not 13.
            playerHealth = Math.Min(playerHealth + h, MaxPlayerHealth);
        }, () =>
        {
            // Takes effect in the next CreateNewEnemy call, which then clears it.
            nextEnemyIsBuffed = true;
        }, () =>
        {
            nextEnemyIsDebuffed = true;
        });
        // let the button navigation be loaded with the user buttons the reward provides
        ButtonNavigation.Initiate(currentReward.Buttons);
    }

    /// <summary>
    /// Reached either from the reward's own callback or from the timeout in Update. The flag is
    /// cleared first so the timeout path cannot run it again.
    /// </summary>
    void RewardFinished()
    {
        //unset the reward boolean and disable the reward text indicator
        isOnReward = false;
        RewardText.gameObject.SetActive(false);

        //destroy the reward
        Destroy(currentReward.gameObject);

        //set up the next room
        ProceedToNextRoom();
    }

    /// <summary>
    /// shows the powerup indicator and informs the user of the powerup or powerdown the next enemy will have
    /// </summary>
    /// <param name="powerUp">the type of powerup the next enemy will receive</param>
    public void ShowPowerUp(Buff powerUp)
    {
        //enable the powerup text indicator
        PowerUpText.gameObject.SetActive(true);
        // Buff and Debuff only change the message; the actual strength change comes through the
        // flags set by the reward callbacks.
        if (powerUp == Buff.Buff)
            PowerUpText.text = "The enemy is <color=red>stronger</color> thanks to your potion!";
        else
            PowerUpText.text = "The enemy is <color=lightblue>weakened</color> by your potion!";
    }

    /// <summary>
    /// plays a sound effect
    /// </summary>
    /// <param name="effect">the effect that is to be played</param>
    public void PlaySoundEffect(SoundEffects effect)
    {
        //select the sound effect and play the audioclip
        if (effect == SoundEffects.Click)
        {
            // All effects share one AudioSource, so starting any effect cuts off the clip
            // currently playing.
            soundEffectSource.clip = clickClip;
            soundEffectSource.Play();
        }
        if (effect == SoundEffects.GetHit)
        {
            soundEffectSource.clip = getHitClip;
            soundEffectSource.Play();
        }
        if (effect == SoundEffects.DefeatEnemy)
        {
            soundEffectSource.clip = defeatEnemyClip;
            soundEffectSource.Play();
        }

        //play two clips one after another: useful for potions, chests and hurting the player
        if (effect == SoundEffects.DrinkGoodPotion)
            StartCoroutine(playTwoSounds(drinkPotionClip, healPotionClip));
        if (effect == SoundEffects.DrinkBadPotion)
            StartCoroutine(playTwoSounds(drinkPotionClip, getHitClip));
        if (effect == SoundEffects.ThrowGoodPotion)
            StartCoroutine(playTwoSounds(throwBottleClip, powerUpClip));
        if (effect == SoundEffects.ThrowBadPotion)
            StartCoroutine(playTwoSounds(throwBottleClip, powerDownClip));
        if (effect == SoundEffects.OpenGoodChest)
            StartCoroutine(playTwoSounds(openChestClip, healPotionClip));
        if (effect == SoundEffects.OpenBadChest)
            StartCoroutine(playTwoSounds(openChestClip, getHitClip));
    }

    /// <summary>
    /// a coroutine that plays two audioclips one after another during runtime
    /// </summary>
    /// <param name="firstSound">the clip that is played first</param>
    /// <param name="secondSound">the clip that is played secondly</param>
    /// <returns></returns>
    private IEnumerator playTwoSounds(AudioClip firstSound, AudioClip secondSound)
    {
        //play first sound
        soundEffectSource.clip = firstSound;
        // The wait below reads the clip length right after it is assigned, so it waits for the
        // first clip's full length.
        soundEffectSource.Play();
        //let secondSound be played when firstSound has finshed
        yield return new WaitForSeconds(soundEffectSource.clip.length);
        //play secondsounds
        soundEffectSource.clip = secondSound;
        // This reassigns the shared source, replacing any effect started during the wait.
        soundEffectSource.Play();
    }

    /// <summary>
    /// flashes the screen red, indicating enemy attack
    /// </summary>
    public void FlashScreen()
    {
        // Both flash methods overwrite flashColour, so the initial 0.1-alpha red is used only
        // before the first flash.
        flashColour = Color.red;
        flash = true;
    }

    /// <summary>
    /// flashes the screen green, indicating healing 
    /// </summary>
    public void FlashGreen()
    {
        flashColour = Color.green;
        flash = true;
    }
}
