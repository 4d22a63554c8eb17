/*
 * Runs a tutorial round in which a scarecrow hops forward over a chain of generated tile maps,
 * turns around and walks home harvesting trees. At scripted points Time.timeScale is set to 0 so
 * that a hint panel waits for the right input. StartGame starts DuringMove; each DuringMove step
 * advances nowTileIndex and calls MoveTile, which tweens the hop and starts the next DuringMove. A
 * separate control cursor, moved by ChangeControlState, sets the static nowTileType that
 * ChangeKeyState checks. ChangeComing switches to the return trip: ComingPlayerDirection builds
 * the path, CalMove walks it, and DuringDown drops tiles toward the player until GameClear.
 */
using Borodar.FarlandSkies.RawLantern;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.Advertisements;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;



/// <summary>
/// Scene component that owns the whole tutorial round. Several scene objects are looked up by name
/// in Awake, so those names must exist in the scene.
/// </summary>
public class GameManager_tutorial : MonoBehaviour
{
    public GameObject touchUI_Left;
    public GameObject touchUI_Middle;
    public GameObject touchUI_Right;

    public TUTORIALSTATE tutorialState;

    public bool isTutorial;
    /// <summary>
    /// Read and then cleared at the end of every TutorialStop, so it only affects the single stop
    /// that sees it set.
    /// </summary>
    public bool isRightInTutorial;

    public bool isMaster;

    /// <summary>
    /// Type of the tile under the control cursor, not under the player. ChangeControlState or
    /// FeverChangeControlState sets it one tile ahead, and ChangeKeyState decides from it which key
    /// counts as correct.
    /// </summary>
    public static TILETYPE nowTileType;
    public static KEYSTATE nowKeyState;
    public static CONTROLSTATE nowControlState;
    public static GAMESTATE nowGameState;

    public GameObject player;
    public GameObject scarecrow;
    public Animator scarecrowAnimator;

    /// <summary>
    /// Map prefab pools, one per difficulty level. CreatMap picks from the pool that matches how
    /// many maps already exist.
    /// </summary>
    public GameObject[] mapLevel1;
    public GameObject[] mapLevel2;
    public GameObject[] mapLevel3;
    public GameObject[] mapLevel4;
    public GameObject[] mapLevel5;

    /// <summary>
    /// Weights that run parallel to the prefab pools: entry i is the relative chance of picking
    /// prefab i of the same level in RandomMapSet.
    /// </summary>
    public int[] mapLevel1Prob;
    public int[] mapLevel2Prob;
    public int[] mapLevel3Prob;
    public int[] mapLevel4Prob;
    public int[] mapLevel5Prob;

    /// <summary>
    /// Cumulative upper bounds on mapList.Count for levels 1 to 5, read in that order by CreatMap.
    /// It needs at least five entries.
    /// </summary>
    public int[] levelMapCount;

    /// <summary>
    /// Column into DataManager's tutorial text table. It advances only on stops that show text, not
    /// on arrow-only stops.
    /// </summary>
    public int tutorialTextIndex;

    /// <summary>
    /// Fever gauge. PlusLevelCount adds 1 per stage tile and starts fever at 4.5 or more. During
    /// fever, Update drains it by 0.05 per frame.
    /// </summary>
    public float waterCount;

    public GameObject tutorialPanel;
    public UnityEngine.UI.Text tutorialText;

    public GameObject tutorialLeft;
    public GameObject tutorialMiddle;
    public GameObject tutorialRight;

    /// <summary>
    /// Every map placed so far, in walking order. Index 0 is the scene's starting map added in
    /// Awake, and CreatMap appends the rest, so nowMapIndex and the other map indices point into
    /// this list.
    /// </summary>
    public List<MapManager> mapList;
    public MapManager nowMap;

    /// <summary>
    /// Map and tile of the control cursor. It runs ahead of the player on the forward trip and is
    /// the tile that DuringDown drops on the return trip.
    /// </summary>
    public int nowMapIndexWhenControl = 0;
    public int nowMapIndex = 0;
    /// <summary>
    /// Map and tile of the return-path cursor that ComingPlayerDirection moves back one tile per
    /// accepted input.
    /// </summary>
    public int comingMapIndex;

    public int nowTileIndex = 0;
    public int nowTileIndexWhenControl = 0;
    public int comingTileIndex;
    /// <summary>
    /// Number of tiles revealed on the return path. CalMove walks exactly this many tiles back from
    /// the player.
    /// </summary>
    public int comingExpressNum;

    public int nowLevel = 1;
    public int enterTileIndex;
    /// <summary>
    /// How many tiles ahead of the player the forward reveal and the control cursor start are
    /// offset. Awake sets it to 0.
    /// </summary>
    public int expressForwardTileNum;
    /// <summary>
    /// Tiles between the dropping cursor and the player, recomputed on each DuringDown pass to pace
    /// the next drop.
    /// </summary>
    public int controlAndNowDis;

    /// <summary>
    /// Copy of nowMap's turn tile indices, refreshed whenever nowMap changes.
    /// </summary>
    public int[] turnTile;
    /// <summary>
    /// Forward steps still to walk in CalMove and GoingPlayerMove. PassDiceResult sets it.
    /// </summary>
    public int remainDice;

    public float maxWidth;
    public float maxHeight;

    public int score;
    public int comboNum;

    /// <summary>
    /// Count of TutorialStop calls so far. Its value after the increment decides which hint arrow
    /// and whether text is shown.
    /// </summary>
    public int tutorialStopNum;

    /// <summary>
    /// Set while a hop or harvest is in progress. ComingPlayerDirection and ComingPlayerMove ignore
    /// input while it is true.
    /// </summary>
    public bool isMove = false;
    /// <summary>
    /// False until the first DuringMove wait finishes. ChangeKeyState ignores all keys before then.
    /// </summary>
    public bool isReadyComple = false;

    /// <summary>
    /// StartGame polls this each frame and starts the forward loop once it turns true.
    /// </summary>
    public bool isReadyUI = false;
    /// <summary>
    /// Set on entering fever and cleared one second after fever ends. While set, ChangeKeyState's
    /// main block and the missed-input penalty are skipped.
    /// </summary>
    public bool isFeverPrime = false;
    /// <summary>
    /// Lets Update append exactly one new map for each map the player walks across.
    /// </summary>
    public bool createMapBool = true;
    /// <summary>
    /// True on the forward trip, false on the return. ChangeNowMap, MoveTile and Update read it to
    /// pick direction.
    /// </summary>
    public bool isTravel = true;

    /// <summary>
    /// Step speed. Each hop and each forward step lasts 0.667 / animationSpeed seconds, so 1.3
    /// gives about 0.513 s and 1.8 about 0.371 s.
    /// </summary>
    public float animationSpeed;

    public UIManager UM;
    public CameraManager mainCamera;

    public SoundManager SM;

    /// <summary>
    /// True while the return path is still being built by left or right input. Once a listed tile
    /// index is reached it turns false, and only the confirm input in ComingPlayerMove() is
    /// accepted.
    /// </summary>
    public bool isTutorialComingRight = true;

    private void Awake()
    {
        // The device screen does not dim during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        this.tutorialTextIndex = 0;

        // GameObject.Find returns null for names that are missing or inactive, and the lookups
        // below are used without checks.
        SM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        tutorialPanel = GameObject.Find("TutorialPanel");
        tutorialText = GameObject.Find("TutorialText").GetComponent<UnityEngine.UI.Text>();

        tutorialLeft = GameObject.Find("TutorialLeft");
        tutorialRight = GameObject.Find("TutorialRight");
        tutorialMiddle = GameObject.Find("TutorialMiddle");

        tutorialState = TUTORIALSTATE.ALLPOSSIBLE;

        this.UM = GameObject.Find("UIManager").GetComponent<UIManager>();

        this.player = GameObject.Find("Player");
        this.scarecrow = GameObject.Find("Scarecrow");
        this.scarecrowAnimator = this.scarecrow.transform.GetComponent<Animator>();
        this.scarecrowAnimator.speed = this.animationSpeed;
        this.mainCamera = GameObject.Find("ViewCamera").GetComponent<CameraManager>();

        // DataManager must be initialised before TutorialStop reads its tutorial text table and
        // GameClear reads the best score.
        DataManager.getInstance.Init();

        this.isReadyComple = false;
        this.isMove = false;
        this.expressForwardTileNum = 0;

        // Replaces the name-based player lookup above with the object tagged Player.
        this.player = GameObject.FindWithTag("Player");
        this.scarecrowAnimator.speed = animationSpeed;
        nowGameState = GAMESTATE.READY;
        nowControlState = CONTROLSTATE.NOTHING;
        nowMapIndex = 0;
        nowTileIndex = 0;
        nowMapIndexWhenControl = 0;
        nowTileIndexWhenControl = 0;
        this.mapList = new List<MapManager>();

        // nowMap is not looked up here, so it must already reference the starting map. It becomes
        // mapList[0], the map the return trip ends on.
        this.mapList.Add(nowMap);

        SetTurnTile(this.nowMap.turnTile, ref this.turnTile);

        this.maxWidth = this.nowMap.width;
        this.maxHeight = this.nowMap.height;

        // StartGame's first wait is one second, so the CreatMap call below and the hiding of the
        // hint UI finish before the forward loop starts.
        StartCoroutine(StartGame());

        // Appends the second map so that mapList[1] exists before DuringMove first reaches the end
        // of the starting map.
        CreatMap();

        // The hint objects are found above while still active, because GameObject.Find cannot see
        // inactive objects, and are hidden only after that.
        this.tutorialMiddle.SetActive(false);
        this.tutorialLeft.SetActive(false);
        this.tutorialRight.SetActive(false);
        this.tutorialText.enabled = false;
        this.tutorialPanel.SetActive(false);

        DataManager.getInstance.IsReturnTitleToTrue();
    }

    private void Update()
    {
        Debug.Log(this.comingTileIndex);

        // Once speed reaches 1.8 on the forward trip, the scarecrow turns home. ChangeComing drops
        // the speed to 1.7 and leaves GOING, so this fires once.
        if (this.animationSpeed >= 1.8f && nowGameState == GAMESTATE.GOING)
        {
            ChangeComing();
        }

        // Speed creeps up by 0.0002 per frame between 1.3 and 1.8, and not while a tutorial pause
        // holds timeScale at 0. At 60 frames per second, going from 1.3 to 1.8 takes about 2500
        // frames, roughly 42 s.
        if (this.animationSpeed >= 1.3f && this.animationSpeed <= 1.8f && nowGameState == GAMESTATE.GOING && Time.timeScale != 0f)
        {
            this.animationSpeed += 0.0002f;
        }
        else if (this.waterCount >= 0f && nowGameState == GAMESTATE.FEVER && Time.timeScale != 0f)
        {
            this.waterCount -= 0.05f;
            if (this.waterCount <= 0 && this.isMaster == false)
            {
                this.scarecrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.5f);
                StartCoroutine(ChangeIsFeverPrimeToFalse());
                nowGameState = GAMESTATE.GOING;
                this.UM.FeverShakeStop();
            }
        }

        // Reaching tile 23 during fever empties the gauge, so the branch above ends fever on the
        // next frame.
        if (nowGameState == GAMESTATE.FEVER && nowTileIndex == 23)
        {
            this.waterCount = 0f;
        }

        // After the player passes tile 5 on any map, one new map is appended. The flag rearms only
        // when the index is back at 5 or lower on the forward trip, that is, on the next map.
        if (this.nowTileIndex > 5 && this.createMapBool == true)
        {
            CreatMap();
            this.createMapBool = false;
        }
        else if (this.nowTileIndex <= 5 && this.isTravel == true)
        {
            this.createMapBool = true;
        }
    }

    public IEnumerator TutorialStop()
    {
        Debug.Log(this.tutorialStopNum + "입니다.");

        // Incremented before any check, so the first stop is number 1.
        this.tutorialStopNum++;

        // Setting timeScale to 0 freezes the scaled WaitForSeconds in the movement coroutines and
        // the DOTween hop tweens, which run on scaled time by default. TutorialPlay resets it to
        // 1.
        Time.timeScale = 0f;
        this.UM.isTutorialing = true;

        // Stops 9, 27 and 30 to 33 show only an arrow and no text: left for 27 and 33, right for
        // 30 and 32, middle for 9 and 31.
        if (this.tutorialStopNum == 9 || this.tutorialStopNum == 27 || this.tutorialStopNum == 30 || this.tutorialStopNum == 31 || this.tutorialStopNum == 32 || this.tutorialStopNum == 33)
        {
            if (this.tutorialStopNum == 27 || this.tutorialStopNum == 33)
            {
                tutorialLeft.SetActive(true);
            }
            else if (this.tutorialStopNum == 30 || this.tutorialStopNum == 32)
            {
                tutorialRight.SetActive(true);
            }
            else
            {
                tutorialMiddle.SetActive(true);
            }

        }
        else if (1 <= this.tutorialStopNum && this.tutorialStopNum <= 34)
        {
            if (tutorialStopNum == 4 || tutorialStopNum == 12 || tutorialStopNum == 13 || tutorialStopNum == 14 || tutorialStopNum == 16 || tutorialStopNum == 17 || tutorialStopNum == 19 || tutorialStopNum == 29)
            {
                tutorialLeft.SetActive(true);
            }
            else if (tutorialStopNum == 8 || tutorialStopNum == 20 || tutorialStopNum == 22 || tutorialStopNum == 24 || tutorialStopNum == 26)
            {
                tutorialRight.SetActive(true);
            }
            else
            {
                tutorialMiddle.SetActive(true);
            }

            this.tutorialText.text = DataManager.getInstance.lang_Tutorial[(int)DataManager.getInstance.language, this.tutorialTextIndex];
            this.tutorialTextIndex++;

            this.tutorialText.enabled = true;
            this.tutorialPanel.SetActive(true);
        }

        // Either way the coroutine ends within one frame and leaves the flag false.
        if (this.isRightInTutorial == false)
        {
            yield return null;
        }
        this.isRightInTutorial = false;
    }

    /// <summary>
    /// Ends a tutorial pause: hides every hint, restores normal time so frozen waits and tweens
    /// resume, and tells the UI the hint is gone.
    /// </summary>
    public void TutorialPlay()
    {
        tutorialLeft.SetActive(false);
        tutorialMiddle.SetActive(false);
        tutorialRight.SetActive(false);
        this.tutorialPanel.SetActive(false);
        this.tutorialText.enabled = false;
        Time.timeScale = 1f;
        this.UM.isTutorialing = false;
    }

    /// <summary>
    /// Keeps the fever input lock for one scaled second after fever ends.
    /// </summary>
    public IEnumerator ChangeIsFeverPrimeToFalse()
    {
        yield return new WaitForSeconds(1f);
        this.isFeverPrime = false;
    }

    public void ChangeTravelState()
    {
        // Steps the player index back by one before the return cursors are copied from it.
        this.nowTileIndex--;

        // The return path starts at the player, with no tiles revealed yet.
        this.comingMapIndex = this.nowMapIndex;
        this.comingTileIndex = this.nowTileIndex;
        this.comingExpressNum = 0;

        this.mainCamera.TransTravelState();
        this.isTravel = false;
        this.isMove = false;

        // COMING stops the forward speed ramp in Update, keeps DuringDown looping, and routes
        // CalMove to the return walk.
        nowGameState = GAMESTATE.COMING;
        // Places the dropping cursor ahead of the player, hides five tiles, and then starts
        // DuringDown.
        StartCoroutine(TileDownInit(5));

        foreach(MapManager map in this.mapList)
        {
            map.TransTree();
        }

        // Harvests the tile the scarecrow turned on, if it holds a tree, and then pauses for the
        // first return-trip hint.
        StartCoroutine(FirstHomeGainTree());

        this.UM.DisappearBar();

        this.scarecrow.transform.DORotate(this.scarecrow.transform.eulerAngles + new Vector3(0, 180, 0), 1, RotateMode.Fast);
        this.scarecrowAnimator.SetBool("JumpForward", false);
    }

    /// <summary>
    /// Holds isMove for the whole harvest so that ComingPlayerDirection ignores input until the
    /// hint appears.
    /// </summary>
    private IEnumerator FirstHomeGainTree()
    {
        this.isMove = true;
        yield return new WaitForSeconds(1f);

        // Scoring: the first harvest of a combo gives 5. Later ones raise comboNum first and give
        // 5 + 3 × comboNum, so combos of 1, 2, 3 give 11, 14, 17.
        if (this.nowMap.typeTile[this.nowTileIndex] == TILETYPE.TREE || this.nowMap.typeTile[this.nowTileIndex] == TILETYPE.STAGE)
        {
            if (this.comboNum == 0)
            {
                this.score += 5;
                this.UM.UpdateScore(this.score);
                this.comboNum++;
            }
            else
            {
                this.mainCamera.CloseUpCamera(3.5f, 0.2f);
                StartCoroutine(UM.ComboPlay(this.comboNum));
                this.comboNum++;
                this.score += 5 + 3 * this.comboNum;
                this.UM.UpdateScore(this.score);
            }
            this.SM.Oasis.Play();
            this.nowMap.GainTree(this.nowTileIndex);
            // MapManager.DecideTree returns -1 when no tree is awarded, and DecideTree below skips
            // that value.
            this.DecideTree(this.nowMap.DecideTree(this.nowTileIndex));


        }

        yield return new WaitForSeconds(1f);
        // The isMove flag is cleared only after the pause starts. Because the pause stops only
        // scaled waits, this line still runs.
        StartCoroutine(TutorialStop());

        this.isMove = false;
    }

    /// <summary>
    /// Start-up sequence: one second, then keys are allowed and movement is enabled, another
    /// second, then wait each frame for the UI before the forward loop starts.
    /// </summary>
    public IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1f);
        this.isReadyComple = true;
        this.isMove = true;
        yield return new WaitForSeconds(1f);

        while (true)
        {
            if (this.isReadyUI == true)
            {
                // Reveals the tile one step ahead, starts the self-repeating DuringMove loop, and
                // seeds the starting tile.
                UnexpressTile(true, 1);
                nowGameState = GAMESTATE.GOING;
                StartCoroutine(DuringMove());
                nowMap.EmptyToSeed(0);
                break;
            }

            yield return null;
        }

        if (isTutorial)
        {
            nowMap.IsTutorialToTrue();
        }
    }

    /// <summary>
    /// Key handler. The key is always stored, but it acts only during a tutorial pause after the
    /// start-up wait. A correct key for the control tile's type resumes play through TutorialPlay,
    /// and a wrong key leaves the pause in place.
    /// </summary>
    public void ChangeKeyState(KEYSTATE keyState)
    {
        Debug.Log("1");
        nowKeyState = keyState;

        if (isReadyComple == true && isFeverPrime == false && Time.timeScale == 0)
        {
            Debug.Log("2");

            // An empty tile takes the middle key and is seeded at the control cursor.
            if (nowTileType == TILETYPE.NOTHING)
            {
                if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    this.SM.Jumping.Play();

                    this.mainCamera.CloseUpCamera(3f, 0.2f);
                    this.scarecrowAnimator.SetTrigger("SpinAttack");
                    this.SM.Seeding.Play();
                    mapList[nowMapIndexWhenControl].EmptyToSeed(nowTileIndexWhenControl);

                    TutorialPlay();
                }
            }
            else if (nowTileType == TILETYPE.LEFT)
            {

                if (nowKeyState == KEYSTATE.LEFT)
                {
                    this.SM.Jumping.Play();

                    this.mainCamera.CloseUpCamera(3f, 0.2f);

                    TutorialPlay();
                }
            }
            else if (nowTileType == TILETYPE.RIGHT)
            {
                if (nowKeyState == KEYSTATE.RIGHT)
                {
                    this.SM.Jumping.Play();

                    this.mainCamera.CloseUpCamera(3f, 0.2f);

                    TutorialPlay();
                }
            }
            else if (nowTileType == TILETYPE.COMING)
            {
                Debug.Log("3");
                if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    this.SM.Jumping.Play();

                    this.SM.Wrong.Play();
                    Debug.Log("4");
                    TutorialPlay();
                    this.UM.SpeedBarShake();
                    this.animationSpeed = 1.8f;
                    ChangeComing();
                }


            }
            else if (nowTileType == TILETYPE.STAGE)
            {
                if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    // A stage tile slows play by 0.1, with 1.3 as the floor, and fills the fever
                    // gauge. For example, 1.55 becomes 1.45, while 1.38 becomes 1.3.
                    this.SM.Jumping.Play();

                    if (this.animationSpeed > 1.4f)
                    {
                        this.animationSpeed -= 0.1f;
                    }
                    else
                    {
                        this.animationSpeed = 1.3f;
                    }


                    this.SM.Oasis.Play();

                    this.mainCamera.CloseUpCamera(3f, 0.2f);
                    PlusLevelCount();

                    TutorialPlay();
                }
            }
            else if (nowTileType == TILETYPE.CIRCLE)
            {
                if (nowKeyState == KEYSTATE.LEFT)
                {
                    FalseControl();
                }
                else if (nowKeyState == KEYSTATE.RIGHT)
                {
                    FalseControl();
                }
                else if (nowKeyState == KEYSTATE.MIDDLE)
                {

                    if (this.animationSpeed > 1.4f)
                    {
                        this.animationSpeed -= 0.1f;
                    }
                    else
                    {
                        this.animationSpeed = 1.3f;
                    }

                    this.mainCamera.CloseUpCamera(3f, 0.2f);
                }
            }
        }
        // TutorialPlay resets timeScale to 1, so this repeat of the turnaround runs only when the
        // block above was skipped, which happens while isFeverPrime is set.
        if (isReadyComple == true && Time.timeScale == 0)
        {
            Debug.Log("5");
            if (nowTileType == TILETYPE.COMING)
            {
                Debug.Log("6");
                if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    Debug.Log("7");
                    this.SM.Wrong.Play();
                    TutorialPlay();
                    this.UM.SpeedBarShake();
                    this.animationSpeed = 1.8f;
                    Debug.Log("7");
                    ChangeComing();
                }
                Debug.Log("6 " + nowKeyState);
            }
        }
    }

    /// <summary>
    /// One forward step. It waits one hop's duration, or 0.1 s in fever, then advances the player
    /// index and calls MoveTile, which starts the next DuringMove. This chain forms the forward
    /// loop, and it stops once isMove or isTravel is cleared.
    /// </summary>
    public IEnumerator DuringMove()
    {
        if (this.isMove == true)
        {
            if (nowGameState == GAMESTATE.GOING)
            {
                yield return new WaitForSeconds(0.667f * (1f / this.animationSpeed));
            }
            else if (nowGameState == GAMESTATE.FEVER)
            {
                yield return new WaitForSeconds(0.1f);
            }
            this.isReadyComple = true;

            // Past the last tile the player moves to tile 0 of the next map. ChangeNowMap steps
            // nowMapIndex forward because isTravel is still true.
            if (this.nowTileIndex == this.nowMap.tileNum - 1)
            {
                ChangeNowMap(mapList[this.nowMapIndex + 1]);
                nowTileIndex = 0;
            }
            else
            {
                nowTileIndex++;
            }

            MoveTile(this.nowMap.tile[this.nowTileIndex]);


            // The control cursor is advanced alongside each step. In fever it uses the auto-play
            // variant.
            if (nowGameState == GAMESTATE.GOING)
            {
                StartCoroutine(ChangeControlState());
            }
            else if (nowGameState == GAMESTATE.FEVER)
            {
                StartCoroutine(FeverChangeControlState());
            }
        }


        if (this.isMove == false && nowGameState == GAMESTATE.GOING)
        {
            this.isMove = true;
        }
  

        // Tutorial stops fire on tiles 2 to 11 of a map, and on tile 25 while going. This runs
        // after MoveTile has already started the next step, so the pause freezes that step's wait
        // and hop mid-way.
        if (this.nowTileIndex == 2 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 3 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 4 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 5 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 6 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 7 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 8 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 9 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 10 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 11 && this.isTutorial == true)
        {
            StartCoroutine(TutorialStop());
        }
        else if (this.nowTileIndex == 25 && this.isTutorial == true && nowGameState == GAMESTATE.GOING)
        {
            StartCoroutine(TutorialStop());
        }
    }

    /// <summary>
    /// Return-trip pressure: while COMING, each pass shakes the tile at the control cursor, drops
    /// it 0.7 s later, and steps the cursor back one tile toward the player.
    /// </summary>
    public IEnumerator DuringDown()
    {
        while (nowGameState == GAMESTATE.COMING)
        {
            this.mapList[nowMapIndexWhenControl].tile[nowTileIndexWhenControl].DOShakePosition(0.3f, 0.1f, 10, 1);
            yield return new WaitForSeconds(0.7f); //조절 포인트

            DownTile(0);

            // When the dropped tile is the one the player stands on, the round ends. GameClear
            // records the score and sets GAMECLEAR, which ends this loop, and the scarecrow sinks
            // by 1.6.
            if (this.nowTileIndexWhenControl == this.nowTileIndex && this.nowMapIndexWhenControl == this.nowMapIndex)
            {
                nowGameState = GAMESTATE.GAMEOVER;
                GameClear();
                this.scarecrow.transform.DOMoveY(scarecrow.transform.position.y - 1.6f, 0.667f);
            }

            // At tile 0 the cursor moves to the last tile of the previous map.
            if (nowTileIndexWhenControl == 0)
            {
                nowMapIndexWhenControl -= 1;
                nowTileIndexWhenControl = mapList[nowMapIndexWhenControl].tileNum - 1; //조절포인트


            }
            else
            {
                nowTileIndexWhenControl -= 1;
            }


            // With the cursor on a later map, the distance is its index plus the tiles left on the
            // player's map. For example, with 25 tiles per map, the player on 22 and the cursor on
            // tile 2 of the next map, the distance is 2 + 3 = 5.
            if (this.nowMapIndex != this.nowMapIndexWhenControl)
            {
                controlAndNowDis = nowTileIndexWhenControl + (nowMap.tileNum - nowTileIndex);
            }
            else
            {
                controlAndNowDis = nowTileIndexWhenControl - nowTileIndex;
            }

            // Drops come faster when far away and slower when close: 0.05 s extra beyond 2 tiles,
            // 0.2 s at 2, 0.3 s at 1 or less.
            if (controlAndNowDis > 2)
            {
                yield return new WaitForSeconds(0.05f);
            }
            else if (controlAndNowDis > 1)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    /// <summary>
    /// Sets up the dropping cursor for the return trip. It starts on or just past the player, is
    /// pushed expressForwardTileNum tiles further, and after one second hides initTileNum tiles
    /// ahead of it 0.2 s apart.
    /// </summary>
    public IEnumerator TileDownInit(int initTileNum)
    {
        if (nowTileIndex == nowTileIndexWhenControl)
        {
            this.nowTileIndexWhenControl = nowTileIndex;
        }
        else
        {
            this.nowTileIndexWhenControl = nowTileIndex + 1; //주의 nowTileIndex가 말 위치보다 하나 낮다.
        }
        this.nowMapIndexWhenControl = nowMapIndex;

        // Wrapping here uses nowMap's tile count for every map crossed.
        for (int i = 0; i < this.expressForwardTileNum; i++)
        {
            if (this.nowTileIndexWhenControl == nowMap.tileNum - 1)
            {
                this.nowTileIndexWhenControl = 0;
                this.nowMapIndexWhenControl += 1;
            }
            else
            {
                this.nowTileIndexWhenControl += 1;
            }
        }

        yield return new WaitForSeconds(1f);

        // Each pass hides the tile one past the cursor and then moves onto it. Starting at 10 with
        // 5 passes, tiles 11 to 15 are hidden and DuringDown starts dropping at 15.
        for (int i = 0; i < initTileNum; i++)
        {
            if (nowTileIndexWhenControl == this.mapList[nowMapIndexWhenControl].tileNum - 1)
            {
                ToComingUnexpressTile(1);
                this.nowTileIndexWhenControl = 0;
                nowMapIndexWhenControl += 1;
            }
            else
            {
                ToComingUnexpressTile(1);
                this.nowTileIndexWhenControl += 1;
            }
            yield return new WaitForSeconds(0.2f);
        }

        StartCoroutine(DuringDown());
    }

    /// <summary>
    /// Forward hop to the given tile. The tween and the next DuringMove share the duration 0.667 /
    /// animationSpeed, so each step starts as the previous hop ends.
    /// </summary>
    public void MoveTile(Transform moveTile)
    {
        if (this.isTravel == true)
        {
            // Updates the tile expressForwardTileNum ahead of the player, which is the current
            // tile when that count is 0.
            UnexpressTile(true, this.expressForwardTileNum);

            //방향 전환
            this.scarecrow.transform.transform.forward = new Vector3(moveTile.position.x - scarecrow.transform.transform.position.x, 0, moveTile.position.z - scarecrow.transform.transform.position.z);

            // A jump power of 0 makes the tween a flat slide. The animator triggers below supply
            // the visible jump.
            this.player.transform.DOJump(new Vector3(moveTile.position.x, 0, moveTile.position.z), 0, 1, (0.667f) * (1f / animationSpeed));
            this.scarecrowAnimator.SetBool("JumpForward", true);
            this.scarecrowAnimator.SetTrigger("JumpTrigger");


            StartCoroutine(DuringMove());
        }

    }

    /// <summary>
    /// Fever version of the control step: every step scores nowLevel and seeds empty tiles
    /// automatically, except control index 21. Misses are never checked.
    /// </summary>
    public IEnumerator FeverChangeControlState()
    {
        this.score += this.nowLevel;
        this.UM.UpdateScore(this.score);

        nowControlState = CONTROLSTATE.AFTERBOUNCE;
        yield return new WaitForSeconds(0.035f);

        if (nowTileType == TILETYPE.NOTHING && nowTileIndexWhenControl != 21)
        {
            this.SM.Seeding.Play();

            mapList[nowMapIndexWhenControl].EmptyToSeed(nowTileIndexWhenControl);
        }


        nowControlState = CONTROLSTATE.BEFOREBOUNCE;
        nowKeyState = KEYSTATE.NOTHING;

        // The control cursor advances with the same rollover into the next map used in
        // ChangeControlState.
        if (this.mapList[nowMapIndexWhenControl].tileNum - 1 == nowTileIndexWhenControl)
        {
            nowTileIndexWhenControl = 0;
            nowMapIndexWhenControl += 1;
        }
        else
        {
            nowTileIndexWhenControl++;
        }

        nowTileType = mapList[nowMapIndexWhenControl].typeTile[nowTileIndexWhenControl];

    }

    /// <summary>
    /// Normal control step. It scores nowLevel, then at 35 % of the hop checks the control tile,
    /// resets the key and moves the cursor one tile on. At speed 1.3 the check comes about 0.18 s
    /// into a 0.513 s hop.
    /// </summary>
    public IEnumerator ChangeControlState()
    {
        this.score += this.nowLevel;
        this.UM.UpdateScore(this.score);

        nowControlState = CONTROLSTATE.AFTERBOUNCE;
        yield return new WaitForSeconds((0.667f) * (1f / animationSpeed) * 0.35f);

        // A side or circle tile with no key stored by then counts as a miss. Keys pressed during a
        // tutorial pause are stored by ChangeKeyState, so they count here.
        if (nowTileType == TILETYPE.LEFT || nowTileType == TILETYPE.RIGHT || nowTileType == TILETYPE.CIRCLE)
        {
            if (nowKeyState == KEYSTATE.NOTHING)
            {
                if (isFeverPrime == false)
                {
                    FalseControl();
                }

            }
        }

        nowControlState = CONTROLSTATE.BEFOREBOUNCE;
        nowKeyState = KEYSTATE.NOTHING;


        if (this.mapList[nowMapIndexWhenControl].tileNum - 1 == nowTileIndexWhenControl)
        {
            nowTileIndexWhenControl = 0;
            nowMapIndexWhenControl += 1;
        }
        else
        {
            nowTileIndexWhenControl++;
        }


        // Loads the type of the next control tile for ChangeKeyState and the next check.
        nowTileType = mapList[nowMapIndexWhenControl].typeTile[nowTileIndexWhenControl];


    }

    /// <summary>
    /// Miss penalty: sound, camera shake and +0.07 speed, with the animator kept in step. From 1.75
    /// a miss reaches 1.82, and Update then turns the scarecrow home.
    /// </summary>
    public void FalseControl()
    {
        this.SM.Miss.Play();

        this.mainCamera.ShakeCameraPosition(0.4f, 0.15f, 20, 10f);
        this.animationSpeed += 0.07f;
        this.scarecrowAnimator.speed = this.animationSpeed;

    }

    /// <summary>
    /// Starts the return trip. Speed is set to 1.7, below Update's 1.8 trigger, and isMove and
    /// isTravel are cleared so the forward DuringMove and MoveTile chain stops.
    /// </summary>
    public void ChangeComing()
    {
        this.scarecrow.transform.transform.DORotate(this.scarecrow.transform.rotation.eulerAngles + new Vector3(0, 180, 0), 0.3f, RotateMode.Fast);
        this.isMove = false;
        this.isTravel = false;
        this.animationSpeed = 1.7f;
        this.scarecrowAnimator.SetBool("JumpForward", false);

        ChangeTravelState();
    }


    /// <summary>
    /// Forward walk driven by remainDice. Each call hops one tile and re-invokes itself from the
    /// tween's OnComplete until destination is reached.
    /// </summary>
    private void GoingPlayerMove(int destination, bool isOverNowMap, int tmpEndDis)
    {

        this.scarecrowAnimator.SetBool("JumpForward", true);

        if (destination - this.nowTileIndex > 0)
        {
            scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex + 1].position.x - scarecrow.transform.transform.position.x, 0, nowMap.tile[nowTileIndex + 1].position.z - scarecrow.transform.transform.position.z);

            if (isOverNowMap == true)
            {
                this.scarecrowAnimator.SetTrigger("JumpTrigger");
                Debug.Log("1");
                this.player.transform.DOPause();
                SM.Jumping.Play();
                this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex + 1].position.x, 0, nowMap.tile[nowTileIndex + 1].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(() => GoingPlayerMove(destination, true, tmpEndDis));
                Debug.Log("2");
            }
            else if (isOverNowMap == false)
            {
                this.scarecrowAnimator.SetTrigger("JumpTrigger");
                Debug.Log("3");
                this.player.transform.DOPause();
                SM.Jumping.Play();
                this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex + 1].position.x, 0, nowMap.tile[nowTileIndex + 1].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(() => GoingPlayerMove(destination, false, tmpEndDis));
                Debug.Log("4");
            }
            // The hop target was read before this increment, so the index names the tile being
            // landed on.
            this.nowTileIndex++;
        }
        else
        {
            // Having reached the map's last tile, it subtracts the tiles used, including the hop
            // onto the next map, and hops to tile 0 there. CalMove then walks the rest. With 20
            // tiles, from 17 with 5 to go: hops to 18 and 19, 3 is subtracted, the hop lands on
            // tile 0, and 2 remain.
            if (isOverNowMap == true)
            {
                remainDice -= tmpEndDis;
                ChangeNowMap(this.mapList[this.nowMapIndex + 1]);
                this.nowTileIndex = 0;

                this.scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex].position.x - scarecrow.transform.transform.position.x, 0, nowMap.tile[nowTileIndex].position.z - scarecrow.transform.transform.position.z);
                SM.Jumping.Play();
                this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex].position.x, 0, nowMap.tile[nowTileIndex].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(CalMove);
            }
            else
            {
                this.scarecrowAnimator.SetBool("JumpForward", false);
            }
        }
    }


    /// <summary>
    /// Return walk, the mirror of GoingPlayerMove. It hops one tile back per call through
    /// OnComplete until destination, then handles map changes, harvest and tree chains.
    /// </summary>
    private void ComingPlayerMove(int destination, bool isOverNowMap, int tmpEndDis)
    {

        //일반타일혹은 시작타일에서 왼쪽으로이동
        if (this.nowTileIndex - destination > 0)
        {
            scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex - 1].position.x - scarecrow.transform.transform.position.x, 0, nowMap.tile[nowTileIndex - 1].position.z - scarecrow.transform.transform.position.z);

            if (isOverNowMap == true)
            {
                this.scarecrowAnimator.SetTrigger("JumpTrigger");
                SM.Jumping.Play();
                this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex - 1].position.x, 0, nowMap.tile[nowTileIndex - 1].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(() => ComingPlayerMove(destination, true, tmpEndDis));
            }
            else if (isOverNowMap == false)
            {
                this.scarecrowAnimator.SetTrigger("JumpTrigger");
                SM.Jumping.Play();
                this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex - 1].position.x, 0, nowMap.tile[nowTileIndex - 1].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(() => ComingPlayerMove(destination, false, tmpEndDis));
            }
            this.nowTileIndex--;
        }
        //결승선을 지나친 경우거나 첫맵의 시작점을 지체 없이 지나는 경우(이 경우 nowMapIndex = 0, destnation = nowTileIndex, comingExpressNum = 0
        else
        {
            //결승선을 지나친 경우
            if (isOverNowMap == true)
            {
                // Past tile 0 of a later map, it subtracts the tiles used and hops onto the
                // previous map's last tile, and CalMove continues. On the first map the walk ends
                // and GameClear follows one hop duration later.
                if (nowMapIndex != 0)
                {
                    this.comingExpressNum -= tmpEndDis;
                    ChangeNowMap(this.mapList[this.nowMapIndex - 1]);
                    this.nowTileIndex = nowMap.tileNum - 1;

                    this.scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex].position.x - scarecrow.transform.transform.position.x, 0, nowMap.tile[nowTileIndex].position.z - scarecrow.transform.transform.position.z);
                    SM.Jumping.Play();
                    this.player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex].position.x, 0, nowMap.tile[nowTileIndex].position.z), 0, 1, (0.667f) * (1f / animationSpeed)).OnComplete(CalMove);
                }
                else
                {
                    destination = this.nowTileIndex;
                    this.comingExpressNum = 0;
                    Invoke("GameClear", (0.667f) * (1f / animationSpeed));
                }
            }
            //첫 맵에서 마지막 타일까지만 간 경우 (destination = 0; )
            else
            {
                // The walk has landed. Path building is re-armed for the next hint, and the
                // revealed count is cleared.
                this.isTutorialComingRight = true;
                this.scarecrowAnimator.SetBool("JumpForward", false);
                this.comingExpressNum = 0;
                // Cleared before the harvest, so that a chained hop that CalMove starts below
                // keeps isMove until it lands.
                this.isMove = false;
                // A tree or stage tile is harvested and scored with the same combo rule as
                // FirstHomeGainTree.
                if (nowMap.typeTile[nowTileIndex] == TILETYPE.TREE || nowMap.typeTile[nowTileIndex] == TILETYPE.STAGE)
                {
                    this.SM.Oasis.Play();
                    nowMap.GainTree(nowTileIndex);
                    this.DecideTree(this.nowMap.DecideTree(nowTileIndex));

                    if (this.comboNum == 0)
                    {
                        this.score += 5;
                        this.UM.UpdateScore(this.score);
                        this.comboNum++;
                    }
                    else
                    {
                        this.mainCamera.CloseUpCamera(3.5f, 0.2f);
                        StartCoroutine(UM.ComboPlay(this.comboNum));
                        this.comboNum++;
                        this.score += 5 + 3 * this.comboNum;
                        this.UM.UpdateScore(this.score);
                    }



                    // Trees in a row chain. If the tile one further back (the previous map's last
                    // tile when on tile 0) also holds a tree, speed jumps to 5 and CalMove takes
                    // one more step to harvest it. Otherwise speed returns to 1.8 and a hint pause
                    // starts.
                    if (nowTileIndex == 0 && nowMap.tag != "FirstMap")
                    {
                        if (mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.TREE || mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.STAGE)
                        {
                            animationSpeed = 5f;
                            this.comingExpressNum += 1;
                            this.CalMove();
                        }
                        else
                        {
                            animationSpeed = 1.8f;
                            StartCoroutine(TutorialStop());
                        }
                    }
                    else if (nowTileIndex != 0)
                    {
                        if (nowMap.typeTile[nowTileIndex - 1] == TILETYPE.TREE || nowMap.typeTile[nowTileIndex - 1] == TILETYPE.STAGE)
                        {
                            animationSpeed = 5f;
                            this.comingExpressNum += 1;
                            this.CalMove();
                        }
                        else
                        {
                            animationSpeed = 1.8f;
                            StartCoroutine(TutorialStop());
                        }
                    }
                    else if (nowTileIndex == 0 && nowMap.tag == "FirstMap")
                    {

                    }
                }
                else if(nowMap.typeTile[nowTileIndex] != TILETYPE.AFTERTREE)
                {
                    if (nowMap.tag != "FisrtMap" && nowTileIndex != 0)
                    {
                        this.SM.Miss.Play();
                    }

                    
                    this.UM.ComboTextFalse();
                    this.comboNum = 0;

                    StartCoroutine(TutorialStop());
                }
            }
        }

        // Reaching tile 0 of the first map with no hop pending ends the round with a 50 % bonus
        // using integer division, so 37 becomes 37 + 18 = 55. Invoke runs on scaled time, so a
        // pause delays it.
        if (this.isTravel == false && this.nowMapIndex == 0 && this.nowTileIndex == 0 && this.isMove == false)
        {
            this.score = this.score + (this.score / 2);
            this.UM.UpdateScore(this.score);
            this.UM.ClearBonus();
            Invoke("GameClear", 0.01f);
        }
    }

    /// <summary>
    /// Ends the round, both from the walk home and from DuringDown's tile drop. It saves and
    /// submits a new best score only when it beats the stored one, and sets GAMECLEAR, which ends
    /// DuringDown and blocks CalMove.
    /// </summary>
    private void GameClear()
    {
        SM.Finish.Play();
        this.scarecrowAnimator.SetBool("JumpForward", false);
        if (this.score > DataManager.getInstance.bestScore)
        {
            DataManager.getInstance.UpdateBestScore(score);
            //점수가 신기록 갱신일때
            UIManager.GameClear(true);
            GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID_PLACEHOLDER", score);


        }
        else
        {
            //점수가 신기록이 아닐때
            UIManager.GameClear(false);
        }
        GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_PLACEHOLDER");
        nowGameState = GAMESTATE.GAMECLEAR;
    }

    /// <summary>
    /// Starts or continues a walk in the current direction. If the remaining distance reaches the
    /// map edge, it first walks to the edge with the over-map flag, and the map change then calls
    /// back here with the rest.
    /// </summary>
    public void CalMove()
    {
        if (nowGameState == GAMESTATE.GOING && !UIManager.isGameOver)
        {
            this.isMove = true;
            if (remainDice >= (nowMap.tileNum - nowTileIndex))
            {

                int tmpEndDis = nowMap.tileNum - nowTileIndex;

                GoingPlayerMove(nowMap.tileNum - 1, true, tmpEndDis);
            }
            else
            {
                GoingPlayerMove(nowTileIndex + remainDice, false, 0);
            }

        }
        else if (nowGameState == GAMESTATE.COMING && !UIManager.isGameOver && !UIManager.isGameClear)
        {
            this.isMove = true;
            // Walking home from tile 3 with 6 revealed: 6 > 3, so it walks to tile 0, subtracts 4
            // (three hops plus the hop into the previous map), and 2 steps remain from that map's
            // last tile.
            if (comingExpressNum > nowTileIndex)
            {
                int tmpEndDis = nowTileIndex + 1;

                ComingPlayerMove(0, true, tmpEndDis);
            }
            else
            {
                // When comingExpressNum equals nowTileIndex, the destination is tile 0 of this
                // map, and the walk stops there instead of crossing.
                ComingPlayerMove(nowTileIndex - comingExpressNum, false, 0);
            }

        }
    }

    /// <summary>
    /// Replaces the target with a fresh array holding the source's values, so later edits to either
    /// do not reach the other.
    /// </summary>
    public void SetTurnTile(int[] tile, ref int[] beSetTile)
    {
        beSetTile = new int[tile.Length];

        for (int i = 0; i < tile.Length; i++)
        {
            beSetTile[i] = tile[i];
        }
    }

    /// <summary>
    /// Builds the return path one tile per input during a tutorial pause. Right is accepted on a
    /// width tile at a turn point or on a non-width tile elsewhere; left is accepted in the
    /// opposite cases. An accepted input reveals one more tile and pauses again.
    /// </summary>
    public void ComingPlayerDirection(bool isRight)
    {
        // With nothing revealed yet, the path cursor starts at the player.
        if (comingExpressNum == 0)
        {
            this.comingMapIndex = this.nowMapIndex;
            this.comingTileIndex = this.nowTileIndex;
        }

        if (this.isMove == false)
        {
            bool turnPoint = false;
            bool isFirstTileOfMap = false;
            int[] turnTile = new int[1];
            // Turn points come from the map the path cursor is on, which can be behind the
            // player's map.
            SetTurnTile(this.mapList[comingMapIndex].turnTile, ref turnTile);

            if (comingTileIndex == 0)
            {
                isFirstTileOfMap = true;
            }
            else
            {
                isFirstTileOfMap = false;
            }


            for (int i = 0; i < turnTile.Length; i++)
            {
                if (comingTileIndex == turnTile[i])
                {
                    turnPoint = true;
                    break;
                }
            }

            if (isRight == true)
            {
                if (this.mapList[comingMapIndex].tileInfo[comingTileIndex].isWidth == true)
                {
                    if (turnPoint == true && isTutorialComingRight == true && Time.timeScale == 0f && this.isMove == false)
                    {
                        this.TutorialPlay();
                        comingExpressNum += 1;
                        ExpressTile(false, comingExpressNum);
                        StartCoroutine(TutorialStop());

                        // Reaching one of these tile indices ends path building. After that only
                        // the confirm input in ComingPlayerMove() is accepted.
                        if(comingTileIndex == 23 || comingTileIndex == 21 || comingTileIndex == 17 || comingTileIndex == 15 || comingTileIndex == 14 || comingTileIndex == 12 || comingTileIndex == 8 || comingTileIndex == 4)
                        {
                            isTutorialComingRight = false;
                        }

                        if (isTutorialComingRight == true)
                        {
                            if (isFirstTileOfMap == true)
                            {
                                Debug.Log("호이짜1");
                                comingMapIndex -= 1;
                                comingTileIndex = this.mapList[comingMapIndex].tileNum - 1;
                            }
                            else
                            {
                                Debug.Log("호이짜2");
                                // Only 24 of these indices can get here, since the others already
                                // cleared isTutorialComingRight above, so on tile 24 the cursor
                                // stays put.
                                if (comingTileIndex != 12 && comingTileIndex != 24 && comingTileIndex != 23 && comingTileIndex != 21)
                                {
                                    comingTileIndex -= 1;
                                }
                            }
                        }
                    }

                }
                else
                {
                    if (turnPoint == false && isTutorialComingRight == true && Time.timeScale == 0f && this.isMove == false)
                    {
                        this.TutorialPlay();
                        comingExpressNum += 1;
                        ExpressTile(false, comingExpressNum);
                        StartCoroutine(TutorialStop());

                        if (comingTileIndex == 23 || comingTileIndex == 21 || comingTileIndex == 17 || comingTileIndex == 15 || comingTileIndex == 14 || comingTileIndex == 12 || comingTileIndex == 8 || comingTileIndex == 4)
                        {
                            isTutorialComingRight = false;
                        }

                        if (isTutorialComingRight == true)
                        {
                            if (isFirstTileOfMap == true)
                            {
                                Debug.Log("호이짜3");
                                comingMapIndex -= 1;
                                comingTileIndex = this.mapList[comingMapIndex].tileNum - 1;
                            }
                            else
                            {
                                Debug.Log("호이짜4");
                                // As above, only index 24 can reach this test, and on it the
                                // cursor stays put.
                                if (comingTileIndex != 12 && comingTileIndex != 4 && comingTileIndex != 24 && comingTileIndex != 23)
                                {
                                    comingTileIndex -= 1;
                                }
                            }
                        }
                    }

                }
            }
            else
            {
                if (this.mapList[comingMapIndex].tileInfo[comingTileIndex].isWidth == true)
                {
                    if (turnPoint == false && isTutorialComingRight == true && Time.timeScale == 0f && this.isMove == false)
                    {
                        this.TutorialPlay();
                        comingExpressNum += 1;
                        ExpressTile(false, comingExpressNum);
                        StartCoroutine(TutorialStop());

                        if (comingTileIndex == 23 || comingTileIndex == 21 || comingTileIndex == 17 || comingTileIndex == 15 || comingTileIndex == 14 || comingTileIndex == 12 || comingTileIndex == 8 || comingTileIndex == 4)
                        {
                            isTutorialComingRight = false;
                        }

                        if (isTutorialComingRight == true)
                        {
                            if (isFirstTileOfMap == true)
                            {
                                Debug.Log("호이짜5");
                                comingMapIndex -= 1;
                                comingTileIndex = this.mapList[comingMapIndex].tileNum - 1;
                            }
                            else
                            {
                                Debug.Log("호이짜6");
                                comingTileIndex -= 1;
                            }
                        }
                    }

                }
                else
                {
                    if (turnPoint == true && isTutorialComingRight == true && Time.timeScale == 0f && this.isMove == false)
                    {
                        this.TutorialPlay();
                        comingExpressNum += 1;
                        ExpressTile(false, comingExpressNum);
                        StartCoroutine(TutorialStop());

                        if (comingTileIndex == 23 || comingTileIndex == 21 || comingTileIndex == 17 || comingTileIndex == 15 || comingTileIndex == 14 || comingTileIndex == 12 || comingTileIndex == 8 || comingTileIndex == 4)
                        {
                            isTutorialComingRight = false;
                        }

                        if (isTutorialComingRight == true)
                        {
                            if (isFirstTileOfMap == true)
                            {
                                Debug.Log("호이짜7");
                                comingMapIndex -= 1;
                                comingTileIndex = this.mapList[comingMapIndex].tileNum - 1;
                            }
                            else
                            {
                                Debug.Log("호이짜8");
                                comingTileIndex -= 1;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the revealed return path: every tile of the maps from comingMapIndex up to the
    /// player's map, except the player's tile and the tiles ahead of it. It then shakes the camera
    /// and clears the path count.
    /// </summary>
    private void HomeControlDelay()
    {
        for (int i = this.nowMapIndex; i > this.comingMapIndex - 1; i--)
        {
            for (int j = 0; j < this.mapList[i].tileNum; j++)
            {
                if (i == this.nowMapIndex)
                {
                    if (j >= this.nowTileIndex)
                    {
                        break;
                    }
                    else if (j < this.nowTileIndex)
                    {
                        this.mapList[i].UnexpressTile(j, this.animationSpeed);
                    }
                }
                else
                {
                    this.mapList[i].UnexpressTile(j, this.animationSpeed);
                }

            }
        }
        this.mainCamera.ShakeCamera(2f, 1f, 10);
        this.comingExpressNum = 0;
    }


    /// <summary>
    /// Confirm input that ends path building. It resumes play, hides the revealed tiles with the
    /// same sweep as HomeControlDelay, and lets CalMove walk comingExpressNum tiles home. The count
    /// is deliberately left set for CalMove.
    /// </summary>
    public void ComingPlayerMove()
    {
        if (this.isTutorialComingRight == false && Time.timeScale == 0f)
        {
            this.TutorialPlay();
            if (this.isMove == false)
            {
                for (int i = this.nowMapIndex; i > this.comingMapIndex - 1; i--)
                {
                    for (int j = 0; j < this.mapList[i].tileNum; j++)
                    {
                        if (i == this.nowMapIndex)
                        {
                            if (j >= this.nowTileIndex)
                            {
                                break;
                            }
                            else if (j < this.nowTileIndex)
                            {
                                this.mapList[i].UnexpressTile(j, this.animationSpeed);
                            }
                        }
                        else
                        {
                            this.mapList[i].UnexpressTile(j, this.animationSpeed);
                        }

                    }
                }
                CalMove();
            }
        }
    }

    /// <summary>
    /// nowMapIndex steps +1 on the forward trip or -1 on the return, and nowMap is re-read from
    /// mapList at the new index. The turn tile copy is refreshed to match.
    /// </summary>
    public void ChangeNowMap(MapManager setMap)
    {

        if (isTravel == true)
        {
            nowMapIndex++;
        }
        else if (isTravel == false)
        {
            nowMapIndex--;
        }
        nowMap = mapList[nowMapIndex];
        SetTurnTile(nowMap.turnTile, ref turnTile);

    }

    /// <summary>
    /// Weighted pick. For weights {3, 1, 6} the sum is 10 and the roll is 0 to 9: rolls 0 to 2 give
    /// 0, 3 gives 1, and 4 to 9 give 2.
    /// </summary>
    private int RandomMapSet(int[] mapLevelProb)
    {
        int sumProb = 0;

        for (int i = 0; i < mapLevelProb.Length; i++)
        {
            sumProb += mapLevelProb[i];
        }
        int dice = UnityEngine.Random.Range(0, sumProb);
        int checkPointSum = 0;

        for (int i = 0; i < mapLevelProb.Length; i++)
        {
            if (checkPointSum <= dice && dice < checkPointSum + mapLevelProb[i])
            {
                return i;
            }

            checkPointSum += mapLevelProb[i];
        }

        // Reached when every weight is 0, since Range(0, 0) returns 0 and no band contains it, so
        // the last prefab is picked.
        return mapLevelProb.Length - 1;
    }
    /// <summary>
    /// Appends one map whose level depends on how many maps exist. With bounds {3, 6, …}, counts 0
    /// to 3 add level 1 and 4 to 6 add level 2. Past the last bound nothing is added.
    /// </summary>
    public void CreatMap()
    {
        if (0 <= this.mapList.Count && this.mapList.Count <= this.levelMapCount[0])
        {
            int randomMapIndex = RandomMapSet(mapLevel1Prob);
            // The new map is placed half of (width − 1, height − 1) beyond the previous map's
            // position. A 9 × 5 map offsets the next one by (4, 0, 2).
            this.mapList.Add(Instantiate(mapLevel1[randomMapIndex], this.mapList[this.mapList.Count - 1].transform.position + new Vector3((mapList[mapList.Count - 1].width - 1) * 0.5f, 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (this.levelMapCount[0] < this.mapList.Count && this.mapList.Count <= this.levelMapCount[1])
        {
            int randomMapIndex = RandomMapSet(mapLevel2Prob);
            this.mapList.Add(Instantiate(mapLevel2[randomMapIndex], this.mapList[this.mapList.Count - 1].transform.position + new Vector3((mapList[mapList.Count - 1].width - 1) * 0.5f, 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (this.levelMapCount[1] < this.mapList.Count && this.mapList.Count <= this.levelMapCount[2])
        {
            int randomMapIndex = RandomMapSet(mapLevel3Prob);
            this.mapList.Add(Instantiate(mapLevel3[randomMapIndex], this.mapList[this.mapList.Count - 1].transform.position + new Vector3((mapList[mapList.Count - 1].width - 1) * 0.5f, 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (this.levelMapCount[2] < this.mapList.Count && this.mapList.Count <= this.levelMapCount[3])
        {
            int randomMapIndex = RandomMapSet(mapLevel4Prob);
            this.mapList.Add(Instantiate(mapLevel4[randomMapIndex], this.mapList[this.mapList.Count - 1].transform.position + new Vector3((mapList[mapList.Count - 1].width - 1) * 0.5f, 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (this.levelMapCount[3] < this.mapList.Count && this.mapList.Count <= this.levelMapCount[4])
        {
            int randomMapIndex = RandomMapSet(mapLevel5Prob);
            this.mapList.Add(Instantiate(mapLevel5[randomMapIndex], this.mapList[this.mapList.Count - 1].transform.position + new Vector3((mapList[mapList.Count - 1].width - 1) * 0.5f, 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
    }

    public void IsMoveFalse()
    {

        this.isMove = false;

    }


    /// <summary>
    /// Stores a roll as the forward distance and starts the walk.
    /// </summary>
    private void PassDiceResult(int diceResult)
    {
        this.remainDice = diceResult;

        CalMove();
    }

    public void KillEnermy()
    {
        this.mainCamera.UnFocus(true);
        this.isMove = false;
    }

    public void FailToKillEnermy()
    {
        this.isMove = false;
        this.mainCamera.UnFocus(false);
        UM.HomeKeyDown();
    }




    /// <summary>
    /// Drops the tile diceValue steps behind the control cursor, walking back across map
    /// boundaries. DuringDown passes 0, which drops the cursor's own tile. With 10-tile maps, map 2
    /// tile 1 and 3 steps back give map 1 tile 8.
    /// </summary>
    public void DownTile(int diceValue)
    {

        int tmpMapIndex = nowMapIndexWhenControl;
        int tmpTileIndex = nowTileIndexWhenControl;

        if (diceValue > nowTileIndexWhenControl)
        {
            if (nowMapIndexWhenControl != 0)
            {
                while (diceValue > tmpTileIndex)
                {

                    diceValue -= tmpTileIndex;

                    tmpTileIndex = this.mapList[tmpMapIndex].tileNum;

                    tmpMapIndex -= 1;
                }
                this.mapList[tmpMapIndex].DownTile(tmpTileIndex - diceValue, 1f);
            }
            else if (nowMapIndexWhenControl == 0)
            {
                this.mapList[tmpMapIndex].DownTile(0, 1);
            }
        }
        else
        {
            this.mapList[tmpMapIndex].DownTile(nowTileIndexWhenControl - diceValue, 1f);
        }
    }

    /// <summary>
    /// Hides the tile diceValue steps ahead of the control cursor, crossing into later maps by each
    /// map's own tile count. From tile 8 of a 10-tile map, 1 gives tile 9 and 2 gives tile 0 of the
    /// next map.
    /// </summary>
    public void ToComingUnexpressTile(int diceValue)
    {

        int tmpMapIndex = nowMapIndexWhenControl;

        int tmpTileIndex = nowTileIndexWhenControl;
        if (diceValue >= this.mapList[tmpMapIndex].tileNum - nowTileIndexWhenControl)
        {

            do
            {
                diceValue -= this.mapList[tmpMapIndex].tileNum - tmpTileIndex;

                tmpTileIndex = 0;

                tmpMapIndex += 1;

            } while (diceValue >= this.mapList[tmpMapIndex].tileNum - tmpTileIndex);

            this.mapList[tmpMapIndex].UnexpressTile(tmpTileIndex + diceValue, animationSpeed);
        }
        else
        {
            this.mapList[tmpMapIndex].UnexpressTile(tmpTileIndex + diceValue, animationSpeed);
        }
    }


    /// <summary>
    /// Reveals the tile diceValue steps from the player, forward or backward, across map
    /// boundaries, then returns the camera to its normal view.
    /// </summary>
    public void ExpressTile(bool isGoing, int diceValue)
    {
        if (isGoing == true)
        {

            // Forward wrap uses nowMap's tile count on every pass. With 10-tile maps, tile 8 plus
            // 3 gives tile 1 of the next map.
            if (diceValue >= (nowMap.tileNum - nowTileIndex))
            {
                int tmpMapIdx = nowMapIndex;
                int tmpTileIdx = nowTileIndex;

                do
                {
                    diceValue -= (nowMap.tileNum - tmpTileIdx);

                    tmpTileIdx = 0;

                    tmpMapIdx += 1;

                } while (diceValue >= this.mapList[tmpMapIdx].tileNum - tmpTileIdx);

                this.mapList[tmpMapIdx].ExpressTile(tmpTileIdx + diceValue, animationSpeed);
            }
            else
            {
                nowMap.ExpressTile(nowTileIndex + diceValue, animationSpeed);
            }

        }
        else if (isGoing == false)
        {

            // Backward, with 10-tile maps, map 1 tile 2 and 4 steps give map 0 tile 8. On the
            // first map an overshoot reveals tile 0.
            if (diceValue > nowTileIndex)
            {
                if (nowMapIndex != 0)
                {
                    int tmpMapIndex = nowMapIndex;
                    int tmpTileIndex = nowTileIndex;

                    while (diceValue > tmpTileIndex)
                    {

                        diceValue -= tmpTileIndex;

                        tmpTileIndex = this.mapList[tmpMapIndex].tileNum;


                        tmpMapIndex -= 1;

                    }
                    this.mapList[tmpMapIndex].ExpressTile(tmpTileIndex - diceValue, 1f);
                }
                else if (nowMapIndex == 0)
                {
                    nowMap.ExpressTile(0, 1);
                }
            }
            else
            {
                nowMap.ExpressTile(nowTileIndex - diceValue, 1f);
            }
        }

        BeforeDragViewState(false);
    }

    /// <summary>
    /// Counterpart of ExpressTile that hides the tile instead. Going forward it uses the going
    /// variant at triple speed, so tiles ahead vanish faster.
    /// </summary>
    public void UnexpressTile(bool isGoing, int diceValue)
    {

        if (isGoing == true)
        {

            if (diceValue >= (nowMap.tileNum - nowTileIndex))
            {
                int tmpMapIdx = nowMapIndex;
                int tmpTileIdx = nowTileIndex;

                do
                {
                    diceValue -= (nowMap.tileNum - tmpTileIdx);

                    tmpTileIdx = 0;

                    tmpMapIdx += 1;

                } while (diceValue >= this.mapList[tmpMapIdx].tileNum - tmpTileIdx);

                this.mapList[tmpMapIdx].UnexpressTileGoing(tmpTileIdx + diceValue, animationSpeed * 3f);
            }
            else
            {
                nowMap.UnexpressTileGoing(nowTileIndex + diceValue, animationSpeed * 3f);
            }

        }
        else if (isGoing == false)
        {

            if (diceValue > nowTileIndex)
            {
                if (nowMapIndex != 0)
                {
                    int tmpMapIndex = nowMapIndex;
                    int tmpTileIndex = nowTileIndex;

                    while (diceValue > tmpTileIndex)
                    {

                        diceValue -= tmpTileIndex;

                        tmpTileIndex = this.mapList[tmpMapIndex].tileNum;


                        tmpMapIndex -= 1;

                    }
                    this.mapList[tmpMapIndex].UnexpressTile(tmpTileIndex - diceValue, animationSpeed);
                }
                else if (nowMapIndex == 0)
                {
                    nowMap.UnexpressTile(0, animationSpeed);
                }
            }
            else
            {
                nowMap.UnexpressTile(nowTileIndex - diceValue, animationSpeed);
            }
        }
        BeforeDragViewState(false);
    }

    public void BeforeDragViewState(bool isPause)
    {
        if (isPause == true)
        {
            this.mainCamera.BeforeDragViewState(true);
        }
        else
        {
            this.mainCamera.BeforeDragViewState(false);
        }
    }


    /// <summary>
    /// Each stage tile adds 1, so the fifth reaches 4.5 and starts fever. The gauge is not reset
    /// here; Update drains it. Fever enlarges the scarecrow, sets speed to 1.3 and sets the fever
    /// input lock.
    /// </summary>
    public void PlusLevelCount()
    {
        this.waterCount += 1f;

        if (this.waterCount >= 4.5f)
        {
            this.SM.Fever.Play();

            this.scarecrow.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
            this.isFeverPrime = true;
            nowGameState = GAMESTATE.FEVER;
            this.animationSpeed = 1.3f;
            this.UM.SpeedBarShake();
            this.UM.FeverShakeStart();
        }
    }

    /// <summary>
    /// treeType -1 means no tree. Otherwise the tree book stores treeType + 1, and the UI receives
    /// the raw type.
    /// </summary>
    public void DecideTree(int treeType)
    {
        if (treeType != -1)
        {
            DataManager.getInstance.UpdateTreeBook(treeType + 1);
            this.UM.NewTreeGain(treeType);
        }
    }

}
