public class GameManager : UnityEngine.MonoBehaviour
{
    //Refernce to the game manager.
    public static GameManager go;

    public GooglePlay GooglePlayServices;

    //Public game variables.
    [UnityEngine.Header("Variables")]
    public UnityEngine.Vector2 HitStrength = new UnityEngine.Vector2(100, 0);
    public int MaxLives = 3;
    private int currentlives;
    private int startingTimerValue = 100;

    //Refernces for the text to popultate.
    [UnityEngine.Header("UI Stuff")]
    public UnityEngine.GameObject TitleScreen;
    public UnityEngine.GameObject GameOverScreen;
    public UnityEngine.GameObject LevelCompleteScreen;
    public TMPro.TextMeshProUGUI LevelCompleteText;
    public UnityEngine.UI.HorizontalLayoutGroup LifeDisplayGrid;
    public TMPro.TextMeshProUGUI ComboText;
    public UnityEngine.UI.Slider TimerBar;
    public UnityEngine.GameObject LifeDisplayPrefab;
    public UnityEngine.GameObject BossHPDisplay;
    public UnityEngine.UI.Slider BossHPBar;
    public TMPro.TextMeshProUGUI BossHPValue;
    //References for objects in the game world.
    [UnityEngine.Header("Object Links")]
    public UnityEngine.GameObject PlayerCharacter_;
    public UnityEngine.Transform SpawnLocation;

    public UnityEngine.ParticleSystem BirdSpawner;

    //Reference for current target object.
    public static HittableObject CurrentTargetObject;

    //Reference for the array of spawned targets.
    public System.Collections.Generic.List<HittableObject> spawnedTargetObjects = new System.Collections.Generic.List<HittableObject>();
    
    //Enums.
    public static GameManager.GameStates GameState;

    //LevelList
    public static LevelSO[] LevelList;

    public delegate void NewRoundStarted();
    public NewRoundStarted newRoundStarted;

    //Instantiate game manager.
    private void Awake()
    {
        go = this;

        //Get Data from Resources!
        LevelList = UnityEngine.Resources.LoadAll<LevelSO>("Levels/");

        UnityEngine.Debug.Log(LevelList.Length);

        // Sign-in starts here at Awake, before any score is reported.
        GooglePlayServices = new GooglePlay();
        GooglePlayServices.Init();
    }

    //Function called once scene objects are instatiated, before any are updated.
    private void Start()
    {
        SetGameState(GameStates.TitleScreen);
    }

    //Functions.
    private void SpawnTowerObject ()
    {
        HittableObject newTargetObject;

        //Instantiate the objects.
        newTargetObject = UnityEngine.Object.Instantiate(LevelList[currentLevelIndex].HittablePrefab);

        //Set its position.
        newTargetObject.transform.SetPositionAndRotation(new UnityEngine.Vector2(SpawnLocation.position.x, SpawnLocation.position.y + spawnedTargetObjects.Count + 1), UnityEngine.Quaternion.identity);

        //Activate the trigger.
        newTargetObject.SetTriggerDisplay();

        //Insert the targets to the list of owned targets.
        spawnedTargetObjects.Add(newTargetObject);
    }

    //Spawns one more target object on the tower.
    public void SpawnNewTargetObject()
    {
        SpawnTowerObject();
    }

    //Called when game is started.
    public void SpawnAllTargetObjects(int objectCount)
    {
        for (int i = 0; i < objectCount; i++)
        {
            SpawnTowerObject();
        }

        // Requires objectCount of at least 1. The lowest block, spawned first, becomes the target.
        CurrentTargetObject = spawnedTargetObjects[0];
    }

    //Called on game over or new game start.
    public void ResetTimer()
    {
        TimerBar.value = startingTimerValue;
    }

    //Called when a boss is hit.
    public void AddToTimer(float extraTime)
    {
        // The slider clamps to its range, so extra time can't push the bar past its max.
        TimerBar.value += extraTime;
    }

    //The meat of our game loop.
    public void AddToCombo()
    {
        currentCombo++;
        ComboText.text = currentCombo.ToString();
    }

    //Called when a player misses a hit.
    public void ClearCombo()
    {
        // In endurance the combo is the score, so a miss never clears it. Only the title screen
        // resets it.
        if (!EnduranceMode)
        {
            currentCombo = 0;
            ComboText.text = currentCombo.ToString();
        }
    }

    //Populates the Life Displays
    private void PopulateLives()
    {
        //Clear the list first.
        for (int i = 0; i < LifeDisplayGrid.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs.
            UnityEngine.Object.Destroy(LifeDisplayGrid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < currentlives; i++)
        {
            UnityEngine.Object.Instantiate(LifeDisplayPrefab, LifeDisplayGrid.transform);
        }
    }

    //Destroy all the HittableObjects inthe world.
    private void ClearWorld()
    {
        // Searching the scene also catches launched blocks that are already out of the list but
        // still waiting out their 3 second destroy delay.
        HittableObject[] worldObjects = UnityEngine.Object.FindObjectsOfType<HittableObject>();

        foreach(HittableObject obj in worldObjects)
        {
            UnityEngine.Object.Destroy(obj.gameObject);
        }

        spawnedTargetObjects.Clear();
    }

    public static bool EnduranceMode;

    //Called when the Correct button is pressed.
    public void HitSuccess()
    {
        //Add to combo string
        ResetTimer();
        AddToCombo();

        UnityEngine.Debug.Log("Hit Index: " + spawnedTargetObjects.IndexOf(CurrentTargetObject));

        //Get rid of the old enemy object and start a new one.
        spawnedTargetObjects.Remove(spawnedTargetObjects[0]);
        
        AudioManager.PlaySound(AudioManager.go.GetRandomHitSFX());

        if (!EnduranceMode)
        {
            if (spawnedTargetObjects.Count > 0)
            {
                CurrentTargetObject = spawnedTargetObjects[0];
                UnityEngine.Debug.Log("New Index: " + spawnedTargetObjects.IndexOf(CurrentTargetObject));
            }
            else
            {
                StartCoroutine(EndOfLevelPause());
            }
        }
        else if (EnduranceMode)
        {
            // Endurance adds one block on top for every hit, so the tower never runs out.
            SpawnNewTargetObject();
            CurrentTargetObject = spawnedTargetObjects[0];
            UnityEngine.Debug.Log("New Index: " + spawnedTargetObjects.IndexOf(CurrentTargetObject));
        }
    }

    /// <summary>
    /// Input stays blocked from here until the LevelComplete state's own 1 second block runs out.
    /// </summary>
    private System.Collections.IEnumerator EndOfLevelPause()
    {
        //Block Input.
        blockInput = true;

        //Tell Player we won the round.
        PlayerCharacter_.GetComponent<PlayerCharacter>().EndOfRound(true);

        AudioManager.PlaySound(AudioManager.go.LevelFinish);

        BirdSpawner.Play();

        yield return new UnityEngine.WaitForSeconds(3);

        //Reset the player's end of round state.
        PlayerCharacter_.GetComponent<PlayerCharacter>().EndOfRound(false);

        //Change our game state and ignore input.
        SetGameState(GameStates.LevelComplete);
    }

    //Called when the incorrect button is pressed.
    public void HitMiss()
    {
        //Reset Combo.
        if (!EnduranceMode)
        {
            ClearCombo();
        }

        //Knock off a life.
        currentlives -= 1;
        PopulateLives();

        //Play Sound.
        AudioManager.PlaySound(AudioManager.go.Miss);

        //if there are no lives left, end the round.
        if (currentlives <= 0)
        {
            // The coroutine sets blockInput at once, so further timeouts or presses can't cost
            // lives during the pause.
            StartCoroutine(GameOverPause());
        }
    }

    private System.Collections.IEnumerator GameOverPause ()
    {
        //Block Input.
        blockInput = true;

        //Tell Player the round has ended.
        PlayerCharacter_.GetComponent<PlayerCharacter>().EndOfRound(true);

        //Play boss win animation before anything else..
        if (CurrentTargetObject.GetComponent<HittableBoss>() != null)
        {
            CurrentTargetObject.GetComponent<UnityEngine.Animator>().SetTrigger("BossWin");
        }

        AudioManager.PlaySound(AudioManager.go.OutOfLives);

        if (EnduranceMode)
        {
            // The score posted is the combo, which endurance never resets on a miss.
            GooglePlayServices.UpdateLeaderboard(currentCombo);
        }

        yield return new UnityEngine.WaitForSeconds(3);

        //Reset the player's end of round state.
        PlayerCharacter_.GetComponent<PlayerCharacter>().EndOfRound(false);

        //Change our game state and ignore input.
        SetGameState(GameStates.GameOver);


        if (EnduranceMode)
        {
            GooglePlayServices.ShowLeaderboard();
        }
    }

    //Key presses seen since the last physics step.
    private bool escapePressed;
    private bool anyKeyPressed;

    // A key-down flag lasts only its frame, which may have no physics step, so each press is kept
    // here until the next FixedUpdate reads it.
    private void Update()
    {
        escapePressed |= UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape);
        anyKeyPressed |= UnityEngine.Input.anyKeyDown;
    }

    /// <summary>
    /// The timer drains one unit per physics step. At Unity's default 50 steps per second, a full
    /// bar of 100 lasts about 2 seconds.
    /// </summary>
    private void FixedUpdate()
    {
        //Escape can go to demo state or quit
        if (escapePressed)
        {
            switch (GameState)
            {
                case GameStates.TitleScreen:
                    UnityEngine.Application.Quit();
                    break;
                case GameStates.InGame:
                    // Stops an end-of-level or game-over pause that is still running, so it can't
                    // force its screen over the title, and ends the player's end of round state.
                    StopAllCoroutines();
                    PlayerCharacter_.GetComponent<PlayerCharacter>().EndOfRound(false);
                    SetGameState(GameStates.TitleScreen);
                    break;
                case GameStates.GameOver:
                    SetGameState(GameStates.TitleScreen);
                    break;
                case GameStates.LevelComplete:
                    SetGameState(GameStates.TitleScreen);
                    break;
            }
        }

        //Update while we need to.
        switch (GameState)
        {
            case GameStates.InGame:

                if (!blockInput)
                {
                    //Reduce the timer bar and check for a timeout miss
                    TimerBar.value -= 1;

                    // A timeout counts as a miss. The bar is refilled before HitMiss so the next
                    // block gets a full bar.
                    if (TimerBar.value <= 0)
                    {
                        AudioManager.PlaySound(AudioManager.go.TimeExpires);
                        ResetTimer();
                        HitMiss();
                    }
                }
                break;
            case GameStates.GameOver:
                if (anyKeyPressed)
                {
                    if (!blockInput)
                    {
                        AudioManager.PlaySound(AudioManager.go.UIPositive);
                        SetGameState(GameStates.TitleScreen);
                    }
                }
                break;
            case GameStates.LevelComplete:
                if (anyKeyPressed)
                {
                    if (!blockInput)
                    {
                        AudioManager.PlaySound(AudioManager.go.UIPositive);
                        // Moves on to the next level, or returns to the title after the last one.
                        if (currentLevelIndex + 1 < LevelList.Length)
                        {
                            LoadLevel(currentLevelIndex + 1);
                        }
                        else
                        {
                            SetGameState(GameStates.TitleScreen);
                        }
                    }
                }
                break;
        }

        escapePressed = anyKeyPressed = false;
    }

    public void SetGameState (GameStates newState)
    {
        //Store as the current state.
        GameManager.GameState = newState;

        //Logic to turn 'on' main menu stuff.
        switch (newState)
        {
            //Main Menu Logic.
            case GameStates.TitleScreen:
                //Populate Stuff.
                currentlives = MaxLives;

                currentCombo = 0;
                ComboText.text = currentCombo.ToString();

                PopulateLives();
                ResetTimer();

                //Plug in our various Gameobject references per state.
                TitleScreen.SetActive(true);
                GameOverScreen.SetActive(false);
                LevelCompleteScreen.SetActive(false);

                // Input is blocked for 1 second on every state change, so a key still held from
                // the last screen can't act straight away.
                StartCoroutine(BlockInput(1));

                AudioManager.PlaySound(AudioManager.go.GameStart);

                break;

            //In Game Logic.
            case GameStates.InGame:

                //Plug in our various Gameobject references per state.
                TitleScreen.SetActive(false);
                GameOverScreen.SetActive(false);
                LevelCompleteScreen.SetActive(false);

                StartCoroutine(BlockInput(1));

                //Notify UI Elements round has started.
                newRoundStarted?.Invoke();


                AudioManager.PlaySound(AudioManager.go.LevelStart);

                break;

            //Results Tracking Logic.
            case GameStates.GameOver:
                //Plug in our various Gameobject references per state.
                TitleScreen.SetActive(false);
                GameOverScreen.SetActive(true);
                LevelCompleteScreen.SetActive(false);

                StartCoroutine(BlockInput(1));

                AudioManager.PlaySound(AudioManager.go.GameFinish);

                break;

            //Level Complete Logic.
            case GameStates.LevelComplete:
                //Plug in our various Gameobject references per state.
                TitleScreen.SetActive(false);
                GameOverScreen.SetActive(false);
                LevelCompleteScreen.SetActive(true);

                if (currentLevelIndex+1 < LevelList.Length)
                {
                    // Shows the array index, which matches the story level number because index 0
                    // is the endurance level.
                    LevelCompleteText.SetText("Level " + currentLevelIndex + " Complete");
                    AudioManager.PlaySound(AudioManager.go.LevelStartGong);
                }
                else
                {
                    LevelCompleteText.SetText("YOU ARE BEST NINJA!" + "\n\n" + "GAME COMPLETE");
                    AudioManager.PlaySound(AudioManager.go.LevelFinish);
                }
                StartCoroutine(BlockInput(1));
                break;
        }
    }

    /// <summary>
    /// Clears the world, spawns the level, then enters InGame itself.
    /// </summary>
    public void LoadLevel (int levelindex)
    {
        //Destroy the pre-exisiting world.
        ClearWorld();
        currentLevelIndex = levelindex;

        //Create a new set of enemies.
        SpawnAllTargetObjects(LevelList[currentLevelIndex].BlockCount);

        //Update Boss HP Display.
        BossHPDisplay.SetActive(LevelList[currentLevelIndex].IsBossLevel);

        if (LevelList[currentLevelIndex].IsBossLevel)
        {
            // On a boss level the first spawned block must carry HittableBoss, or this throws.
            CurrentTargetObject.GetComponent<HittableBoss>().UpdateDisplay();
        }

        //Set game state to game /start.
        SetGameState(GameStates.InGame);
    }

    private int currentCombo;

    private int currentLevelIndex;

    public enum GameStates { TitleScreen, InGame, GameOver, LevelComplete }

    /// <summary>
    /// Overlapping calls each clear the flag when they finish, so the first one to end unblocks
    /// input.
    /// </summary>
    private System.Collections.IEnumerator BlockInput(float seconds)
    {
        blockInput = true;

        yield return new UnityEngine.WaitForSeconds(seconds);

        blockInput = false;
    }

    public bool blockInput;
}
