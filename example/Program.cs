// The start: does the engine's part of playing the game in a terminal. It loads the scene, runs
// its frames in real time, turns keys into the engine's input and the title's and gamepad's
// buttons, and draws a text screen read off the scene's objects.
public static class Program
{
    public static void Main()
    {
        // Builds the objects and hands them to Engine.Load, which runs each script's Awake; Start
        // waits for the first Step.
        Scene.Build();
        System.Console.Clear();
        System.Console.CursorVisible = false;
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        // 50 frames a second, until the game calls Application.Quit.
        for (long frame = 0; !UnityEngine.Engine.QuitRequested; frame++)
        {
            // Every waiting key is read before the step, so all of them are down during this one
            // frame and in no later one; two keys pressed between frames land in the same frame.
            while (System.Console.KeyAvailable)
            {
                Press(System.Console.ReadKey(true).Key);
            }
            UnityEngine.Engine.Step();
            // Every tenth frame is drawn, five times a second at 50 frames a second, which keeps
            // the terminal's writing off most frames.
            if (frame % 10 == 0)
            {
                Draw();
            }
            // Each frame's end is booked against the clock's start, not the last frame: frame 4 is
            // due at 100 ms, so at 93 ms elapsed it sleeps 7 ms; a late frame gets no sleep, and
            // the next ones run back to back until the schedule is met.
            long wait = (frame + 1) * 20 - clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                System.Threading.Thread.Sleep((int)wait);
            }
        }
        // Restores the cursor hidden before the loop, once Application.Quit has ended it.
        System.Console.CursorVisible = true;
    }

    // Every key counts for Input.anyKeyDown; some also click a button.
    private static void Press(System.ConsoleKey key)
    {
        // Both are read again for each key, so they follow whatever the game has changed since.
        UnityEngine.GameObject title = GameManager.go.TitleScreen;
        PlayerCharacter player = GameManager.go.PlayerCharacter_.GetComponent<PlayerCharacter>();
        switch (key)
        {
            case System.ConsoleKey.LeftArrow:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.LeftArrow);
                break;
            case System.ConsoleKey.RightArrow:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.RightArrow);
                break;
            case System.ConsoleKey.Escape:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.Escape);
                break;
            case System.ConsoleKey.Enter:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.Return);
                // The Return key reaches the engine either way; the start button is clicked only
                // while the title screen shows.
                if (title.activeSelf)
                {
                    title.GetComponent<UIButtonResponder>().StartGame();
                }
                break;
            case System.ConsoleKey.E:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.E);
                if (title.activeSelf)
                {
                    title.GetComponent<UIButtonResponder>().StartEnduranceGame();
                }
                break;
            case System.ConsoleKey.A:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.A);
                // The player script's HitLeft is called directly, besides the key going to the
                // engine.
                player.HitLeft();
                break;
            case System.ConsoleKey.D:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.D);
                player.HitRight();
                break;
            case System.ConsoleKey.Z:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.Z);
                // Besides its KeyCode, the key presses the named button that Input.GetButtonDown
                // reads.
                UnityEngine.Engine.PressButton("LeftBumper");
                break;
            case System.ConsoleKey.X:
                UnityEngine.Engine.Press(UnityEngine.KeyCode.X);
                UnityEngine.Engine.PressButton("RightBumper");
                break;
            default:
                // A key with no KeyCode of its own here.
                UnityEngine.Engine.Press(UnityEngine.KeyCode.None);
                break;
        }
    }

    // Redraws the screen in place.
    private static void Draw()
    {
        GameManager game = GameManager.go;
        // The ANSI code moves the cursor home, so each draw writes over the last one instead of
        // scrolling.
        System.Text.StringBuilder screen = new System.Text.StringBuilder("\x1b[H");
        // Each item takes exactly one row: newlines become spaces, and the erase-to-end code
        // clears what a longer earlier row left behind.
        void Line(string text) => screen.Append(text.Replace('\n', ' ')).Append("\x1b[K\n");

        // The first active screen in this order decides the header row.
        if (game.TitleScreen.activeSelf)
        {
            Line("TITLE    Enter: story    E: endurance    Esc: quit");
        }
        else if (game.GameOverScreen.activeSelf)
        {
            Line("GAME OVER    any key: title");
        }
        else if (game.LevelCompleteScreen.activeSelf)
        {
            Line(game.LevelCompleteText.text + "    any key: go on");
        }
        else
        {
            Line("IN GAME    Esc: title" + (UIManager.go.StartFightDisplayText.activeSelf ? "    FIGHT!" : ""));
        }
        Line("");
        // One @ per child of the life grid, so three life objects under it show "@@@".
        Line("Lives " + new string('@', game.LifeDisplayGrid.transform.childCount) + "    Combo " + game.ComboText.text);
        Line("Time  [" + Bar(game.TimerBar.normalizedValue) + "]");
        // An empty row while the boss display is hidden keeps the rows below in place.
        Line(game.BossHPDisplay.activeSelf ? "Boss  [" + Bar(game.BossHPBar.normalizedValue) + "] " + game.BossHPValue.text : "");
        Line("");

        // The tower, drawn with its lowest block at the bottom, beside the player.
        bool playerOnLeft = game.PlayerCharacter_.transform.position.x < 0;
        // Walks from the last block down to index 0, so the lowest block is printed last, at the
        // bottom, with the player beside it.
        for (int i = game.spawnedTargetObjects.Count - 1; i >= 0; i--)
        {
            HittableObject block = game.spawnedTargetObjects[i];
            string marker = block == GameManager.CurrentTargetObject ? " <" : "";
            // A player x below 0 puts P left of the block, otherwise to its right; the scene
            // starts the player at x -1.
            Line((i == 0 && playerOnLeft ? "  P " : "    ") + "[" + block.triggerText.text + "]" + (i == 0 && !playerOnLeft ? " P" : "") + marker);
        }
        if (game.spawnedTargetObjects.Count == 0)
        {
            Line(playerOnLeft ? "  P" : "        P");
        }
        Line("");

        // Only the last six console lines are shown: with 3 messages, shown is 3 and the range
        // starts at 0.
        int shown = System.Math.Min(6, UnityEngine.Engine.Console.Count);
        foreach (string message in UnityEngine.Engine.Console.GetRange(UnityEngine.Engine.Console.Count - shown, shown))
        {
            // Debug.Log of null stores null, which prints here as an empty message.
            string text = message ?? "";
            Line("> " + text.Substring(0, System.Math.Min(text.Length, 70)));
        }
        Line("");
        Line("Keys: Left/Right arrows hit, A/D gamepad, Z/X bumpers, Enter/E start, Esc back");
        // The closing code erases everything below the cursor, clearing rows left by a longer
        // earlier screen.
        System.Console.Write(screen.Append("\x1b[J"));
    }

    /// <summary>
    /// Scales a 0..1 fraction to a 20-character bar: 0.53 gives 10.6, rounded to 11 '#' and 9 '-'.
    /// </summary>
    private static string Bar(float fraction)
    {
        int filled = (int)System.Math.Round(fraction * 20);
        return new string('#', filled) + new string('-', 20 - filled);
    }
}
