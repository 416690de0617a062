// The example that does Unity's part for this game: it builds the scene and its prefabs in code, with the
// values that the scene's Inspector gives the scripts' public fields, and hands it to the stand-in's Player.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// Builds the scene before handing standard input and output to Player.Run, so every object
    /// below exists when Run starts.
    /// </summary>
    public static void Main()
    {
        Build();
        Player.Run(Console.In, Console.Out);
    }

    public static GameController Build()
    {
        // GameObject's constructor adds each new object to Engine.scene, so a new scene is started
        // before any object here is made.
        Engine.NewScene();
        var game = new GameObject("gameController").AddComponent<GameController>();
        game.MaxPlayerHealth = 100;
        game.TotalEnemyCount = 3;
        game.RewardTime = 10;

        game.healthCanvas = Add<Canvas>("healthCanvas");
        game.HealthSlider = Add<Slider>("HealthSlider", game.healthCanvas);
        game.HealthText = Add<Text>("HealthText", game.healthCanvas);
        game.damageImage = Add<Image>("damageImage", game.healthCanvas);
        // Image starts white, so the damage overlay is set fully transparent here.
        game.damageImage.color = Color.clear;
        game.losePanel = Panel("losePanel", game.healthCanvas, "You have fallen in the dungeon.", out game.loseButton);
        game.winPanel = Panel("winPanel", game.healthCanvas, "You have beaten every monster of the dungeon!", out game.winButton);

        game.interactionCanvas = Add<Canvas>("interactionCanvas");
        // ButtonNavigation sits on the interaction canvas itself; ButtonOne to ButtonFour start
        // with empty labels and only BackButton reads Back.
        var navigation = game.ButtonNavigation = game.interactionCanvas.gameObject.AddComponent<ButtonNavigation>();
        navigation.ButtonOne = Button("ButtonOne", game.interactionCanvas, "", out navigation.TextOne);
        navigation.ButtonTwo = Button("ButtonTwo", game.interactionCanvas, "", out navigation.TextTwo);
        navigation.ButtonThree = Button("ButtonThree", game.interactionCanvas, "", out navigation.TextThree);
        navigation.ButtonFour = Button("ButtonFour", game.interactionCanvas, "", out navigation.TextFour);
        navigation.BackButton = Button("BackButton", game.interactionCanvas, "Back", out navigation.BackText);
        game.RewardText = Add<Text>("RewardText", game.interactionCanvas);
        game.PowerUpText = Add<Text>("PowerUpText", game.interactionCanvas);

        game.menuCanvas = Add<Canvas>("menuCanvas");
        game.startButton = Button("startButton", game.menuCanvas, "Start", out _);
        // the scene's On Click list of the Start button
        game.startButton.onClick.AddListener(game.StartGame);

        // Passing the controller as parent makes both audio objects children of gameController.
        game.backgroundMusicSource = Add<AudioSource>("music", game);
        game.soundEffectSource = Add<AudioSource>("effects", game);
        // Fills every public AudioClip field by reflection, naming each clip after its field:
        // introClip gets 10 seconds, a field not in the list gets 0.5, which sets how long
        // AudioSource.isPlaying stays true after Play.
        foreach (var field in typeof(GameController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(game, new AudioClip(field.Name, new[] { "introClip", "loopClip", "endClip", "winClip" }.Contains(field.Name) ? 10f : 0.5f));

        // Camera.main returns the first active object with a Camera, and this is the only one made
        // here.
        var camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<Screenshake>();

        // The prefab's backgroundPrefab points at its own object; Instantiate redirects references
        // inside the original onto their copies, so each clone refers to itself, while the scene's
        // Background keeps pointing at the prefab.
        var backgroundPrefab = Prefab(Art<Background>("Background"));
        backgroundPrefab.backgroundPrefab = backgroundPrefab.gameObject;
        game.Background = Art<Background>("Background");
        game.Background.backgroundPrefab = backgroundPrefab.gameObject;

        var goblin = Art<GoblinEnemy>("Goblin");
        goblin.damage = 10;
        var armor = Art<ArmorEnemy>("ArmoredEnemy");
        armor.damage = 10;
        // Art made the four symbol renderers direct children of the enemy; here they move under
        // SymbolsContainer, and SetParent keeps their world positions.
        armor.SymbolsContainer = Child("SymbolsContainer", armor);
        foreach (var symbol in new[] { armor.SymbolZeroSprite, armor.SymbolOneSprite, armor.SymbolTwoSprite, armor.SymbolThreeSprite })
            symbol.transform.SetParent(armor.SymbolsContainer.transform);
        game.ChoosableEnemyTypes = new Enemy[] { Prefab(goblin), Prefab(armor) };

        var chest = Art<ChestReward>("Chest");
        // Range(1, 3) yields 1, 2 and 3, giving chestOverlay1 to chestOverlay3 and mimicOverlay1
        // to mimicOverlay3 as children of the chest.
        chest.chestOverlays = Enumerable.Range(1, 3).Select(i => Add<SpriteRenderer>("chestOverlay" + i, chest)).ToArray();
        chest.mimicOverlays = Enumerable.Range(1, 3).Select(i => Add<SpriteRenderer>("mimicOverlay" + i, chest)).ToArray();
        game.ChoosableRewardTypes = new Reward[] { Prefab(Art<PotionReward>("Potion")), Prefab(chest) };
        return game;
    }

    // A blank placeholder for the art: a child renderer for each SpriteRenderer field and a sprite for each
    // Sprite field, named after the field.
    static T Art<T>(string name) where T : Component, new()
    {
        var art = new GameObject(name).AddComponent<T>();
        // GetFields returns only public fields, so private ones and fields of other types keep
        // what the component set.
        foreach (var field in typeof(T).GetFields())
            if (field.FieldType == typeof(SpriteRenderer))
                field.SetValue(art, Add<SpriteRenderer>(field.Name, art));
            else if (field.FieldType == typeof(Sprite))
                field.SetValue(art, new Sprite { name = field.Name });
        return art;
    }

    /// <summary>
    /// Returns the same component it marked, so a prefab can be made and stored in one expression.
    /// </summary>
    static T Prefab<T>(T root) where T : Component
    {
        Engine.MakePrefab(root.gameObject);
        return root;
    }

    /// <summary>
    /// A panel under the canvas with a message Text and a Main menu button, which is handed back
    /// through button.
    /// </summary>
    static GameObject Panel(string name, Component canvas, string message, out Button button)
    {
        var panel = Child(name, canvas);
        Add<Text>("message", panel.transform).text = message;
        button = Button("button", panel.transform, "Main menu", out _);
        return panel;
    }

    /// <summary>
    /// The label is a child object named Text under the button, returned through text so callers
    /// can change it.
    /// </summary>
    static Button Button(string name, Component parent, string label, out Text text)
    {
        var button = Add<Button>(name, parent);
        text = Add<Text>("Text", button);
        text.text = label;
        return button;
    }

    static T Add<T>(string name, Component parent = null) where T : Component, new() => Child(name, parent).AddComponent<T>();

    static GameObject Child(string name, Component parent)
    {
        var child = new GameObject(name);
        // SetParent keeps the world position, and a new object sits at the origin, so it stays at
        // the origin under any parent.
        if (parent != null)
            child.transform.SetParent(parent.transform);
        return child;
    }
}
