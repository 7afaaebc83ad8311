// Each test loads the scene that example/ builds and plays it through the engine stand-in's frames
// and key presses. The stand-in keeps one scene and the scripts keep static state, so the tests in
// this one class run in turn.
public class GameTests
{
    /// <summary>
    /// Reads the manager through its static go member, so every property below sees whichever scene
    /// the most recent Load built.
    /// </summary>
    private static GameManager Game => GameManager.go;
    /// <summary>
    /// Lives are counted as the children of LifeDisplayGrid: three at the start, and one fewer
    /// after each lost life.
    /// </summary>
    private static int Lives => Game.LifeDisplayGrid.transform.childCount;
    /// <summary>
    /// Miss relies on this to pick the other arrow, so it assumes every target's trigger is
    /// LeftArrow or RightArrow.
    /// </summary>
    private static bool TargetIsLeft => GameManager.CurrentTargetObject.Trigger == UnityEngine.KeyCode.LeftArrow;
    /// <summary>
    /// The tests call StartGame and StartEnduranceGame on this title-screen component directly
    /// instead of clicking a button.
    /// </summary>
    private static UIButtonResponder Buttons => Game.TitleScreen.GetComponent<UIButtonResponder>();

    // Loads a fresh scene and plays its first frame.
    private static void Load()
    {
        Scene.Build();
        Frames(1);
    }

    /// <summary>
    /// A count of zero or less plays no frames.
    /// </summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            UnityEngine.Engine.Step();
        }
    }

    /// <summary>
    /// One frame runs after each press, so scripts that poll input see the key during that frame.
    /// </summary>
    private static void Press(UnityEngine.KeyCode key)
    {
        UnityEngine.Engine.Press(key);
        Frames(1);
    }

    private static void Hit()
    {
        // A hit presses whatever key the current target expects, so the tests don't need to know
        // the level layout.
        Press(GameManager.CurrentTargetObject.Trigger);
    }

    private static void Miss()
    {
        Press(TargetIsLeft ? UnityEngine.KeyCode.RightArrow : UnityEngine.KeyCode.LeftArrow);
    }

    [Xunit.Fact]
    public void StartShowsTheTitleWithFullLivesAndSignsIn()
    {
        Load();

        Xunit.Assert.True(Game.TitleScreen.activeSelf);
        Xunit.Assert.Equal(3, Lives);
        Xunit.Assert.Equal("0", Game.ComboText.text);
        Xunit.Assert.Equal(100, Game.TimerBar.value);
        // The sign-in message is checked in the engine's console log, not in any UI text.
        Xunit.Assert.Contains("Signed in as Local Player", UnityEngine.Engine.Console);
    }

    [Xunit.Fact]
    public void StoryLevelIsClearedByMatchingKeysAndLeadsToTheNext()
    {
        Load();
        // A start in the first frame after loading is ignored and the state stays TitleScreen. The
        // same call 50 frames later spawns the level's five blocks.
        Buttons.StartGame();
        Xunit.Assert.Equal(GameManager.GameStates.TitleScreen, GameManager.GameState);

        Frames(50);
        Buttons.StartGame();
        Xunit.Assert.Equal(5, Game.spawnedTargetObjects.Count);
        Xunit.Assert.True(UIManager.go.StartFightDisplayText.activeSelf);
        // The fight banner is hidden again after 50 frames.
        Frames(50);
        Xunit.Assert.False(UIManager.go.StartFightDisplayText.activeSelf);

        for (int i = 0; i < 5; i++)
        {
            Hit();
        }
        Xunit.Assert.Equal("5", Game.ComboText.text);
        // The level-complete screen appears exactly 150 frames after the last hit: it is still
        // hidden at 149 and shown at 150.
        Frames(149);
        Xunit.Assert.False(Game.LevelCompleteScreen.activeSelf);
        Frames(1);
        Xunit.Assert.True(Game.LevelCompleteScreen.activeSelf);
        Xunit.Assert.Equal("Level 1 Complete", Game.LevelCompleteText.text);

        Frames(50);
        // Any key, even None, leaves the complete screen once 50 frames have passed, and the next
        // level spawns eight blocks.
        Press(UnityEngine.KeyCode.None);
        Frames(1);
        Xunit.Assert.Equal(8, Game.spawnedTargetObjects.Count);
    }

    [Xunit.Fact]
    public void MissesAndTimeoutsCostLivesUntilTheGameIsOver()
    {
        Load();
        Frames(50);
        Buttons.StartGame();
        Frames(50);

        Hit();
        Miss();
        // In story mode, one miss costs a life and resets the combo to zero.
        Xunit.Assert.Equal(2, Lives);
        Xunit.Assert.Equal("0", Game.ComboText.text);

        // 100 frames after the last hit refilled the bar.
        Frames(98);
        Xunit.Assert.Equal(2, Lives);
        Frames(1);
        Xunit.Assert.Equal(1, Lives);
        // A timeout costs one life and refills the bar to 100.
        Xunit.Assert.Equal(100, Game.TimerBar.value);

        Miss();
        // The miss at one life empties the grid and sets blockInput, so the following miss finds
        // Lives already at zero.
        Xunit.Assert.True(Game.blockInput);
        Miss();
        Xunit.Assert.Equal(0, Lives);
        Frames(149);
        Xunit.Assert.True(Game.GameOverScreen.activeSelf);

        // A key pressed right after the game-over screen appears is ignored. One pressed 50 frames
        // later returns to the title with three lives.
        Press(UnityEngine.KeyCode.None);
        Xunit.Assert.True(Game.GameOverScreen.activeSelf);
        Frames(49);
        Press(UnityEngine.KeyCode.None);
        Frames(1);
        Xunit.Assert.True(Game.TitleScreen.activeSelf);
        Xunit.Assert.Equal(3, Lives);
    }

    [Xunit.Fact]
    public void BossTakesTwentyHitsAndWinsWhenTheLivesRunOut()
    {
        Load();
        Frames(50);
        // Level 3 is loaded directly, skipping the story levels, and it shows the boss with 20 hit
        // points.
        Game.LoadLevel(3);
        Xunit.Assert.True(Game.BossHPDisplay.activeSelf);
        Xunit.Assert.Equal("20/20", Game.BossHPValue.text);

        // Unblocked, with 30 drained from the timer.
        Frames(80);
        HittableBoss boss = (HittableBoss)GameManager.CurrentTargetObject;
        Hit();
        Xunit.Assert.Equal("19/20", Game.BossHPValue.text);
        // The bar is 70 after the drain, and one boss hit leaves it at 89 rather than refilling it
        // to 100.
        Xunit.Assert.Equal(89, Game.TimerBar.value);
        // After a hit, the boss's bubble shows L or R for its new trigger.
        Xunit.Assert.Equal(TargetIsLeft ? "L" : "R", boss.triggerText.text);

        for (int i = 0; i < 19; i++)
        {
            Hit();
        }
        Xunit.Assert.True(boss.HasBeenHit);
        Xunit.Assert.False(boss.TextBubbleDisplay.activeSelf);
        // The game-complete text replaces the level number 150 frames after the twentieth hit.
        Frames(150);
        Xunit.Assert.Equal("YOU ARE BEST NINJA!\n\nGAME COMPLETE", Game.LevelCompleteText.text);

        Game.LoadLevel(3);
        Frames(50);
        // Three misses use up the three lives on the boss level, which fires the boss's BossWin
        // trigger instead of a plain game over.
        Miss();
        Miss();
        Miss();
        Xunit.Assert.Contains("BossWin", GameManager.CurrentTargetObject.GetComponent<UnityEngine.Animator>().triggers);
    }

    [Xunit.Fact]
    public void EnduranceKeepsTheTowerAndPostsTheComboAtGameOver()
    {
        Load();
        Frames(50);
        Buttons.StartEnduranceGame();
        Xunit.Assert.Equal(3, Game.spawnedTargetObjects.Count);
        Frames(50);

        Hit();
        Hit();
        // In endurance mode the tower stays at three blocks after hits, and a miss keeps the combo
        // at 2 rather than resetting it.
        Xunit.Assert.Equal(3, Game.spawnedTargetObjects.Count);
        Miss();
        Xunit.Assert.Equal("2", Game.ComboText.text);

        Miss();
        Miss();
        // The combo is posted when the last life goes, before the game-over screen appears 150
        // frames later.
        Xunit.Assert.Contains("Leaderboard Updated", UnityEngine.Engine.Console);
        Frames(150);
        Xunit.Assert.True(Game.GameOverScreen.activeSelf);
        Xunit.Assert.Contains("Leaderboard LEADERBOARD_ID_PLACEHOLDER: best 2", UnityEngine.Engine.Console);
    }

    [Xunit.Fact]
    public void EscapeLeavesAGameAndQuitsFromTheTitle()
    {
        Load();
        Frames(50);
        Buttons.StartGame();
        Frames(50);

        // Escape during the pause after the level's last block: the pause doesn't come back.
        for (int i = 0; i < 5; i++)
        {
            Hit();
        }
        // Escape during that pause returns to the title. Even after 150 more frames, no complete
        // screen or EndOfRound animation follows.
        Press(UnityEngine.KeyCode.Escape);
        Frames(1);
        Xunit.Assert.True(Game.TitleScreen.activeSelf);
        Frames(150);
        Xunit.Assert.True(Game.TitleScreen.activeSelf);
        Xunit.Assert.False(Game.LevelCompleteScreen.activeSelf);
        Xunit.Assert.False(Game.PlayerCharacter_.GetComponent<UnityEngine.Animator>().bools["EndOfRound"]);
        Xunit.Assert.False(UnityEngine.Engine.QuitRequested);
        // Escape on the title screen is what requests a quit.
        Press(UnityEngine.KeyCode.Escape);
        Frames(1);
        Xunit.Assert.True(UnityEngine.Engine.QuitRequested);
    }

    [Xunit.Fact]
    public void GamepadButtonsAndBumpersHitAndMissLikeTheArrows()
    {
        Load();
        Frames(50);
        Buttons.StartGame();
        Frames(50);
        PlayerCharacter player = Game.PlayerCharacter_.GetComponent<PlayerCharacter>();

        bool left = TargetIsLeft;
        HittableObject block = GameManager.CurrentTargetObject;
        // HitLeft and HitRight are called directly, the way a gamepad face button would call them.
        if (left) player.HitLeft(); else player.HitRight();
        Xunit.Assert.Equal("1", Game.ComboText.text);
        // The struck block is pushed sideways: -100 on x for a left hit and 100 for a right hit.
        Xunit.Assert.Equal(left ? -100 : 100, block.GetComponent<UnityEngine.Rigidbody2D>().force.x);
        Xunit.Assert.Contains("Hit", (left ? UIManager.go.LeftFist : UIManager.go.RightFist).triggers);

        Frames(1);
        // TargetIsLeft is read again here because the hit brought up a new target.
        if (TargetIsLeft) player.HitRight(); else player.HitLeft();
        Frames(1);
        Xunit.Assert.Equal(2, Lives);

        UnityEngine.Engine.PressButton(TargetIsLeft ? "LeftBumper" : "RightBumper");
        Frames(1);
        // The combo reads 1 because the previous miss reset it and the bumper hit added one.
        Xunit.Assert.Equal("1", Game.ComboText.text);
        UnityEngine.Engine.PressButton(TargetIsLeft ? "RightBumper" : "LeftBumper");
        Frames(1);
        Xunit.Assert.Equal(1, Lives);
    }

    [Xunit.Fact]
    public void ConsoleProDebugWritesItsCommandsAndClears()
    {
        UnityEngine.Debug.Log("before");
        ConsoleProDebug.Watch("Lives", "3");
        ConsoleProDebug.LogToFilter("Hit", "Combat");
        ConsoleProDebug.Search("Miss");

        System.Collections.Generic.List<string> console = UnityEngine.Engine.Console;
        // Indexing from the end picks the last three log entries. Each entry holds the message,
        // then a CPAPI line with the command; Search's entry has an empty message part.
        Xunit.Assert.Equal("Lives : 3\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"Lives\"}", console[^3]);
        Xunit.Assert.Equal("Hit\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"Combat\"}", console[^2]);
        Xunit.Assert.Equal("\nCPAPI:{\"cmd\":\"Search\" \"text\":\"Miss\"}", console[^1]);

        ConsoleProDebug.Clear();
        // console still refers to the list fetched before Clear, and that list is now empty, so
        // Clear empties it in place.
        Xunit.Assert.Empty(console);
    }
}
