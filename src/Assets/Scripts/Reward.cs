/*
 * Supplies the shared setup for reward screens and one shared random number generator. Initiate
 * stores four callbacks and runs the subclass steps in the order they need: sprites, then
 * randomizing, then buttons.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Reward : MonoBehaviour
{
    /// <summary>
    /// Set only by Initiate; subclasses call them to apply results.
    /// </summary>
    protected Action onDone;
    protected Action<int> modifyPlayerHealth;
    protected Action buffNextEnemy;
    protected Action debuffNextEnemy;

    public UserButton[] Buttons;

    protected abstract void InitSprites();
    protected abstract void RandomizeReward();
    protected abstract UserButton[] GetButtons();

    public void Initiate(Action onDone, Action<int> modifyPlayerHealth, Action buffNextEnemy, Action debuffNextEnemy)
    {
        this.onDone = onDone;
        this.modifyPlayerHealth = modifyPlayerHealth;
        this.buffNextEnemy = buffNextEnemy;
        this.debuffNextEnemy = debuffNextEnemy;

        // InitSprites must run first because RandomizeReward reads the sprite arrays.
        InitSprites();
        RandomizeReward();
        Buttons = GetButtons();
    }
}

/// <summary>
/// Creates one System.Random on first access and reuses it for every later call.
/// </summary>
public static class RandomHelper
{
    static System.Random random;
    public static System.Random Random
    {
        get
        {
            if(random == null)
            {
                random = new System.Random();
            }
            return random;
        }
    }
}
