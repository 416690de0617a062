using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's scene and clock are shared, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// The scene that host/ builds, with only these enemy and reward types to choose from, after its first frame.
    /// </summary>
    public static GameController NewGame<TEnemy, TReward>() where TEnemy : Enemy where TReward : Reward
    {
        var game = GameScene.Build();
        game.ChoosableEnemyTypes = game.ChoosableEnemyTypes.OfType<TEnemy>().ToArray();
        game.ChoosableRewardTypes = game.ChoosableRewardTypes.OfType<TReward>().ToArray();
        Player.Wait(Player.FrameLength);
        return game;
    }

    public static float Health(GameController game) => (float)Get(game, "playerHealth");

    public static string GoblinAction(GameController game) => Call(Get(game, "currentEnemy"), "GetNecessaryAction").ToString();

    public static string WrongGoblinAction(GameController game) => GoblinAction(game) == "Talk" ? "Distract" : "Talk";

    /// <summary>
    /// Clicks the current goblin's necessary action, the spells through the Magic menu.
    /// </summary>
    public static void BeatGoblin(GameController game)
    {
        var action = GoblinAction(game);
        if (action.StartsWith("Cast"))
            Assert.True(Player.Do("Magic"));
        Assert.True(Player.Do(action.Replace("Cast", "")));
    }

    public static string SpellLabel(string spell) => spell == "Dispelling" ? spell : spell + " Breaking";

    public static object Get(object target, string name) => Field(target, name).GetValue(target);

    /// <summary>
    /// Sets a private trait; a string is parsed for an enum field.
    /// </summary>
    public static void Set(object target, string name, object value)
    {
        var field = Field(target, name);
        field.SetValue(target, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value.ToString()) : value);
    }

    /// <summary>
    /// Calls a private method; its enum arguments are given by name.
    /// </summary>
    public static object Call(object target, string name, params string[] arguments)
    {
        var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
        return method.Invoke(target, method.GetParameters().Select((p, i) => Enum.Parse(p.ParameterType, arguments[i])).ToArray());
    }

    static FieldInfo Field(object target, string name)
    {
        for (var type = target.GetType(); ; type = type.BaseType)
            if (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo field)
                return field;
    }
}
