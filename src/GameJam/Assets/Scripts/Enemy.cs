/*
 * Base for enemies. Initiate stores the callbacks, then runs InitSprites, RandomizeEnemy and
 * GetButtons in that order, so subclasses can rely on their sprite tables when randomizing. Update
 * drains player health every frame. dealDamageToPlayer is called unchecked, so Initiate must run
 * before the first Update.
 */
using System;
using UnityEngine;

public abstract class Enemy : MonoBehaviour {
    protected float DamagePerSecond;
    public string Name;

    private float damageMultiplier;
    public UserButton[] Buttons;
    protected Action onSlain;
    protected Action<float> dealDamageToPlayer;
    protected Action<UserButton[]> resubmitButtons;

    protected abstract void InitSprites();

    protected abstract void RandomizeEnemy();

    protected abstract UserButton[] GetButtons();

    public void Initiate(Action onSlain, Action<float> dealDamageToPlayer, float damageMultiplier, Action<UserButton[]> resubmitButtons) {
        this.onSlain = onSlain;
        this.dealDamageToPlayer = dealDamageToPlayer;
        InitSprites();
	    RandomizeEnemy();
	    this.Buttons = GetButtons();

        this.damageMultiplier = damageMultiplier;
        this.resubmitButtons = resubmitButtons;
    }

    public void Update() {
        // Per-frame share of damage. Example: DamagePerSecond 1 and multiplier 2 at 60 fps gives
        // about 0.033 per frame, which is 2 per second.
        float damageToDeal = DamagePerSecond * Time.deltaTime * damageMultiplier;
        dealDamageToPlayer(damageToDeal);
    }
    
}
