// Does the engine's part of loading the game's scene, in place of the editor's scene file: makes
// its objects and prefabs with every reference that the scripts read, and hands the scene to the
// engine stand-in, which runs Awake. Missing art and sound are blank placeholders.
public static class Scene
{
    public static void Build()
    {
        // Prefabs: made here, but not part of the scene.
        Block<HittableObject>("Block");
        // Objects made here but never passed to Engine.Load stay in GameObject.prefabs, where
        // Resources.LoadAll's data files find them by name; the "Block" prefab is reachable only
        // that way.
        HittableBoss boss = Block<HittableBoss>("Boss");
        // The bubble is a child of the boss, so Instantiate copies it and points the clone's field
        // at the copy's own bubble.
        boss.TextBubbleDisplay = Child(boss.gameObject, "TextBubbleDisplay");
        UnityEngine.GameObject life = new UnityEngine.GameObject("LifeDisplay");

        UnityEngine.GameObject audioObject = new UnityEngine.GameObject("AudioManager");
        AudioManager audio = audioObject.AddComponent<AudioManager>();
        // The source sits on the manager's own object; its PlayOneShot writes "Sound: " and the
        // clip's name to the console.
        audio.MainMixer = audioObject.AddComponent<UnityEngine.AudioSource>();
        audio.HitSFX.Add(new UnityEngine.AudioClip { name = "HitSFX1" });
        audio.HitSFX.Add(new UnityEngine.AudioClip { name = "HitSFX2" });
        // Each public AudioClip field gets a blank clip named after the field, so every sound
        // shows in the console by its field name; HitSFX, a list, is filled above instead.
        foreach (System.Reflection.FieldInfo field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(UnityEngine.AudioClip))
            {
                field.SetValue(audio, new UnityEngine.AudioClip { name = field.Name });
            }
        }

        UnityEngine.GameObject gameObject = new UnityEngine.GameObject("GameManager");
        GameManager game = gameObject.AddComponent<GameManager>();
        // The canvas is one root: Engine.Load walks its children, so every screen and display
        // below joins the scene with it.
        UnityEngine.GameObject canvas = new UnityEngine.GameObject("Canvas");
        // The title screen's Start and Endurance buttons.
        game.TitleScreen = Child(canvas, "TitleScreen");
        // The responder on which Program.Press calls StartGame and StartEnduranceGame.
        game.TitleScreen.AddComponent<UIButtonResponder>();
        game.GameOverScreen = Child(canvas, "GameOverScreen");
        game.LevelCompleteScreen = Child(canvas, "LevelCompleteScreen");
        game.LevelCompleteText = Child(game.LevelCompleteScreen, "LevelCompleteText").AddComponent<TMPro.TextMeshProUGUI>();
        // Draw counts this object's children as the lives shown.
        game.LifeDisplayGrid = Child(canvas, "LifeDisplayGrid").AddComponent<UnityEngine.UI.HorizontalLayoutGroup>();
        game.ComboText = Child(canvas, "ComboText").AddComponent<TMPro.TextMeshProUGUI>();
        game.TimerBar = Child(canvas, "TimerBar").AddComponent<UnityEngine.UI.Slider>();
        // With a range of 0..100, a value of 50 reads as 0.5 in Draw's bar; the boss bar keeps the
        // default 0..1.
        game.TimerBar.maxValue = 100;
        // The life object stays out of the scene, as a prefab.
        game.LifeDisplayPrefab = life;
        game.BossHPDisplay = Child(canvas, "BossHPDisplay");
        // Hidden at the start; Draw shows the boss row only while it is active.
        game.BossHPDisplay.SetActive(false);
        game.BossHPBar = Child(game.BossHPDisplay, "BossHPBar").AddComponent<UnityEngine.UI.Slider>();
        game.BossHPValue = Child(game.BossHPDisplay, "BossHPValue").AddComponent<TMPro.TextMeshProUGUI>();

        game.PlayerCharacter_ = new UnityEngine.GameObject("PlayerCharacter");
        game.PlayerCharacter_.AddComponent<PlayerCharacter>();
        game.PlayerCharacter_.AddComponent<UnityEngine.Animator>();
        game.PlayerCharacter_.AddComponent<UnityEngine.SpriteRenderer>();
        // At x -1, Draw puts the player to the left of the tower.
        game.PlayerCharacter_.transform.position = new UnityEngine.Vector2(-1, -0.75f);
        game.SpawnLocation = new UnityEngine.GameObject("SpawnLocation").transform;
        game.SpawnLocation.position = new UnityEngine.Vector2(0, -2);
        game.BirdSpawner = new UnityEngine.GameObject("BirdSpawner").AddComponent<UnityEngine.ParticleSystem>();

        UnityEngine.GameObject uiObject = new UnityEngine.GameObject("UIManager");
        UIManager ui = uiObject.AddComponent<UIManager>();
        ui.StartFightDisplayText = Child(canvas, "StartFightDisplayText");
        // Hidden until something sets it active; Draw adds FIGHT! while it is.
        ui.StartFightDisplayText.SetActive(false);
        ui.LeftFist = Child(canvas, "LeftFist").AddComponent<UnityEngine.Animator>();
        ui.RightFist = Child(canvas, "RightFist").AddComponent<UnityEngine.Animator>();

        // Load clears the engine's earlier state, adds each root with its children, takes them out
        // of the prefab list and runs Awake on their scripts in the order of these roots and their
        // children; Start waits for the first Step.
        UnityEngine.Engine.Load(audioObject, gameObject, canvas, game.PlayerCharacter_, game.SpawnLocation.gameObject, game.BirdSpawner.gameObject, uiObject);
    }

    // A tower block prefab: the script, the parts that it requires, and its letter as a child.
    private static T Block<T>(string name) where T : HittableObject, new()
    {
        UnityEngine.GameObject block = new UnityEngine.GameObject(name);
        T script = block.AddComponent<T>();
        block.AddComponent<UnityEngine.Rigidbody2D>();
        block.AddComponent<UnityEngine.Animator>();
        // The Collider2D makes Physics2D.Raycast see the block as a unit box once a copy is in the
        // scene.
        block.AddComponent<UnityEngine.Collider2D>();
        // The letter lives on a child; Draw prints this text, and Instantiate points a clone's
        // field at its own copied child.
        script.triggerText = Child(block, "TriggerText").AddComponent<UnityEngine.TextMesh>();
        return script;
    }

    private static UnityEngine.GameObject Child(UnityEngine.GameObject parent, string name)
    {
        UnityEngine.GameObject child = new UnityEngine.GameObject(name);
        // SetParent puts the child in the parent's list, which is how Engine.Load's walk and
        // Instantiate's copy reach it.
        child.transform.SetParent(parent.transform);
        return child;
    }
}
