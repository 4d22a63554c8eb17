/*
 * Runs a tile-hopping run over a chain of map prefabs. The player object hops forward one tile per
 * beat, and key presses are judged against the tile under a separate control cursor. Later the run
 * turns back: the player walks home while the tiles behind it collapse. Awake puts the scene's
 * first map in mapList and starts StartGame; once isReadyUI is set, StartGame begins the
 * DuringMove/MoveTile loop, and every hop also starts ChangeControlState or its fever variant,
 * which scores the hop, judges the key and moves the cursor on. Misses raise animationSpeed, which
 * shortens each hop; at 1.8 Update calls AskAD, and ChangeComing then ChangeTravelState switch to
 * COMING, where TileDownInit and DuringDown run the collapse while ComingPlayerDirection raises
 * tiles and CalMove walks back over them. Game, key and tile state live in static fields shared by
 * all these methods, and CreatMap appends weighted-random maps from five level pools.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    //씬 구성용 변수들
    public bool isMaster = false;

    /// <summary>
    /// Type of the tile under the control cursor, not under the player; ChangeControlState and
    /// FeverChangeControlState reload it after each advance, and ChangeKeyState branches on it.
    /// </summary>
    public static TILETYPE nowTileType; //이번 타일 타입

    /// <summary>
    /// Holds the first key accepted in the current control window; ChangeKeyState only takes a new
    /// key while this is NOTHING, and the control coroutines reset it, so one key counts per hop.
    /// </summary>
    public static KEYSTATE nowKeyState; //현재 키 상태
    public static CONTROLSTATE nowControlState; //컨트롤 상태
    /// <summary>
    /// Moves through READY, GOING, FEVER, COMING and finally GAMEOVER or GAMECLEAR; most loops and
    /// coroutines here test it to decide whether to keep running.
    /// </summary>
    public static GAMESTATE nowGameState;
    public GameObject player; //플레이어의 위치
    public GameObject scarecrow; //허수아비의 위치
    /// <summary>
    /// Its speed is set from animationSpeed in Awake and kept in step with it by FalseControl.
    /// </summary>
    public Animator scarecrowAnimator; //허수아비의 위치

    public GameObject[] mapLevel1; //1단계 맵저장
    public GameObject[] mapLevel2; //2단계 맵저장
    public GameObject[] mapLevel3; //3단계 맵저장
    public GameObject[] mapLevel4; //4단계 맵저장
    public GameObject[] mapLevel5; //5단계 맵저장

    /// <summary>
    /// Relative weights for RandomMapSet, one per prefab at the same index in mapLevel1; the other
    /// four Prob arrays pair with their level arrays the same way.
    /// </summary>
    public int[] mapLevel1Prob;
    public int[] mapLevel2Prob;
    public int[] mapLevel3Prob;
    public int[] mapLevel4Prob;
    public int[] mapLevel5Prob;
    /// <summary>
    /// Ascending upper bounds on mapList.Count that pick which level pool CreatMap draws from; it
    /// needs at least five entries.
    /// </summary>
    public int[] levelMapCount;
    /// <summary>
    /// Fever gauge: PlusLevelCount adds 1 per STAGE hit and starts fever at 4.5, and Update drains
    /// 0.05 per frame during FEVER, so a full 5.0 gauge lasts about 100 frames.
    /// </summary>
    public float waterCount = 0.0f;
    /// <summary>
    /// Points added per hop; ChangeNowMap sets it to the current map's stageNum.
    /// </summary>
    public int nowLevel = 1; //현재 맵단계
    public List<MapManager> mapList; //저장된 맵들
    public MapManager nowMap; //현재 속해 있는 맵
    /// <summary>
    /// Map index of the control cursor. While going, it trails the player and the key is judged
    /// against its tile. While coming, DuringDown moves it back as the collapse front.
    /// </summary>
    public int nowMapIndexWhenControl = 0;
    public int nowMapIndex = 0; //현재 맵 인덱스
    /// <summary>
    /// Map index of the coming cursor, the next tile ComingPlayerDirection may raise; it starts at
    /// the player and steps back one tile per tap.
    /// </summary>
    public int comingMapIndex = 0; //컨트롤 맵 인덱스
    public int nowTileIndex = 0; //현재 타일 인덱스
    /// <summary>
    /// Tile index of the control cursor inside mapList[nowMapIndexWhenControl].
    /// </summary>
    public int nowTileIndexWhenControl = 0;
    /// <summary>
    /// Tile index of the coming cursor inside mapList[comingMapIndex].
    /// </summary>
    public int comingTileIndex = 0; //컨트롤 타일 인덱스
    /// <summary>
    /// Number of tiles raised behind the player while coming; CalMove walks back exactly this many,
    /// and a wrong tap resets it to 0.
    /// </summary>
    public int comingExpressNum;
    public int enterTileIndex = 0;
    /// <summary>
    /// Tile offset ahead of the player used when MoveTile lowers tiles and when TileDownInit places
    /// the collapse start.
    /// </summary>
    public int expressForwardTileNum = 0;
    /// <summary>
    /// Tiles between the collapse front and the player, recomputed each DuringDown step to pace the
    /// next step.
    /// </summary>
    public int controlAndNowDis = 0;
    /// <summary>
    /// Indices of turn tiles on the current map, refreshed by ChangeNowMap.
    /// </summary>
    public int[] turnTile; //현재타일 인덱스 배열
    /// <summary>
    /// Tiles still to walk forward in dice moves; GoingPlayerMove subtracts the part used up when
    /// it crosses into the next map.
    /// </summary>
    public int remainDice;
    public float maxWidth; //맵의 최대 높이와 너비
    public float maxHeight;

    public int score = 0;
    public int comboNum = 0;

    /// <summary>
    /// Latch so Update calls CreatMap only once per map: it opens again only after nowTileIndex
    /// drops back to 5 or less while travelling, which happens after entering a new map.
    /// </summary>
    public bool createMapBool = true;

    /// <summary>
    /// Set by AskAD and cleared only by AfterAD, so Update does not ask again every frame while the
    /// popup is up.
    /// </summary>
    public bool isADActive = false;
    /// <summary>
    /// The ad popup is shown at most once per run; a second AskAD goes straight to ChangeComing.
    /// </summary>
    public bool isSeenAD = false;
    //움직임관련 변수
    public bool isMove;
    /// <summary>
    /// Input gate for ChangeKeyState, opened one second into StartGame and again by DuringMove.
    /// </summary>
    public bool isReadyComple;
    /// <summary>
    /// StartGame polls this each frame and starts the run only once it is true; nothing shown here
    /// sets it.
    /// </summary>
    public bool isReadyUI = false;

    /// <summary>
    /// True from fever start until one second after fever ends; ChangeKeyState uses it to switch to
    /// the lenient fever branch, and ChangeControlState skips misses while it is set.
    /// </summary>
    public bool isFeverPrime = false;

    /// <summary>
    /// Beat multiplier: a hop lasts 0.667 / animationSpeed seconds, so 1.3 gives about 0.51 s and
    /// 1.8 about 0.37 s; misses raise it, STAGE and CIRCLE hits lower it.
    /// </summary>
    public float animationSpeed = 0f;

    /// <summary>
    /// True while heading outward; ChangeNowMap uses it to step nowMapIndex up or down, and
    /// MoveTile only hops while it is set.
    /// </summary>
    public bool isTravel = true; //전진 후진 여부

    public UIManager UM; //ui객체
    public CameraManager mainCamera; //카메라매니저 객체
    public SoundManager SM;

    /// <summary>
    /// All the GameObject.Find lookups below fail with a null reference if the named scene objects
    /// are absent, so the scene must contain them under these exact names.
    /// </summary>
    void Awake()
    {
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        isADActive = false;
        isSeenAD = false;

        SM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        UM = GameObject.Find("UIManager").GetComponent<UIManager>(); //ui매니저 참조
        player = GameObject.Find("Player"); //플레이어 참조
        scarecrow = GameObject.Find("Scarecrow"); //플레이어 참조
        scarecrowAnimator = scarecrow.transform.GetComponent<Animator>();
        scarecrowAnimator.speed = animationSpeed;
        mainCamera = GameObject.Find("ViewCamera").GetComponent<CameraManager>();
        DataManager.getInstance.Init(); //데이터 매니저에 초기화를 시켜간다

        isReadyComple = false; //준비 끝낫는지 할려고
        isMove = false;
        expressForwardTileNum = 0;

        // Overwrites the Find("Player") result above with the object tagged Player.
        player = GameObject.FindWithTag("Player"); //타일의 태그 구분할려고


        nowGameState = GAMESTATE.READY;
        nowControlState = CONTROLSTATE.NOTHING; //컨트롤 상태는 텅 빈 상태에서
        nowMapIndex = 0; //현재 맵은 0
        nowTileIndex = 0; //현재 타일 0
        nowMapIndexWhenControl = 0;
        nowTileIndexWhenControl = 0;


        // nowMap must already be assigned in the scene before Awake, since it becomes mapList[0],
        // the home map that map index 0 refers to everywhere.
        mapList = new List<MapManager>(); //맵배열 할당 하고
        mapList.Add(nowMap); //현재 맵을 그 배열에 넣고
        SetTurnTile(nowMap.turnTile, ref turnTile); //turnTile 배열에 회전타일 배열에 넣은 현재 맵 회전타일 넣기
        maxWidth = nowMap.width;
        maxHeight = nowMap.height; //높이와 너비 설정


        // StartGame waits a second before running, so CreatMap below adds the second map first and
        // mapList[1] exists before the player can reach the end of map 0.
        StartCoroutine(StartGame());
        CreatMap();
        DataManager.getInstance.IsReturnTitleToTrue();
    }

    void Update()
    {
        // Once misses or creep push the speed to 1.8 while going, the ad prompt opens; isADActive
        // stops it from reopening on later frames.
        if (animationSpeed >= 1.8f && nowGameState == GAMESTATE.GOING && isADActive == false)
        {
            AskAD();
        }
        // Slow creep while going: 0.0002 per frame, so climbing from 1.3 to 1.8 takes about 2500
        // frames with no misses or hits.
        if (animationSpeed >= 1.3f && animationSpeed <= 1.8f && nowGameState == GAMESTATE.GOING)
        {
            animationSpeed += 0.0002f;
        }
        else
        {
            // Runs only when the creep branch does not; during FEVER the state test above fails,
            // so this is where the gauge drains.
            if (waterCount >= 0.0f && nowGameState == GAMESTATE.FEVER)
            {
                waterCount -= 0.05f;

                // With isMaster set, fever never ends here: the gauge dips just below 0, the drain
                // test above stops matching, and the state stays FEVER.
                if (waterCount <= 0.0f && isMaster == false)
                {
                    scarecrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.5f);
                    // The lenient key mode outlives the fever by one second, giving the player
                    // time to adjust to normal judging.
                    StartCoroutine(ChangeIsFeverPrimeToFalse());

                    nowGameState = GAMESTATE.GOING;
                    UM.FeverShakeStop();
                }
            }
        }



        // Triggers one new map as soon as the player passes tile 5 of the current map, keeping a
        // map ready ahead.
        if (nowTileIndex > 5 && createMapBool == true)
        {
            CreatMap();
            createMapBool = false;
        }
        else if (nowTileIndex <= 5 && isTravel == true)
        {
            createMapBool = true;
        }
    }
    /// <summary>
    /// Waits one second of scaled time, then clears isFeverPrime; started by Update when fever
    /// ends.
    /// </summary>
    public IEnumerator ChangeIsFeverPrimeToFalse()
    {
        yield return new WaitForSeconds(1.0f);
        isFeverPrime = false;
    }

    //귀환 상태로 전이
    public void ChangeTravelState()
    {
        // Turns the run around: the player index steps back one tile, the coming cursor starts
        // there with nothing raised, and the state becomes COMING. It then starts the collapse
        // (TileDownInit with 5 tiles) and a possible harvest on the landing tile.
        nowTileIndex -= 1;
        //귀환하기 바로전 칸

        comingMapIndex = nowMapIndex;
        comingTileIndex = nowTileIndex;

        comingExpressNum = 0;

        mainCamera.TransTravelState();
        isTravel = false;
        isMove = false;
        nowGameState = GAMESTATE.COMING; //귀환상태

        StartCoroutine(TileDownInit(5));

        StartCoroutine(FirstHomeGainTree());

        UM.DisappearBar();


        // Turns the scarecrow 180 degrees about Y over one second to face home.
        scarecrow.transform.DORotate(scarecrow.transform.eulerAngles + new Vector3(0, 180, 0), 1f);
        scarecrowAnimator.SetBool("JumpForward", false);

    }
    /// <summary>
    /// Holds isMove true for about 1.8 s so no home-tap or walk starts during the turn. After 1.4 s
    /// it harvests the tile the player stands on if it is TREE or STAGE.
    /// </summary>
    IEnumerator FirstHomeGainTree()
    {
        isMove = true;
        yield return new WaitForSeconds(1.4f);

        if (
        (nowMap.typeTile[nowTileIndex] == TILETYPE.TREE
        || nowMap.typeTile[nowTileIndex] == TILETYPE.STAGE))
        {
            // Combo scoring: the first harvest gives 5 and starts the combo; later ones raise
            // comboNum first and give 5 + 3 * comboNum, so the second and third harvests give 11
            // and 14.
            if (comboNum == 0)
            {
                score += 5;
                UM.UpdateScore(score);
                comboNum++;
            }
            else
            {

                mainCamera.CloseUpCamera(3.5f, 2f);
                StartCoroutine(UM.ComboPlay(comboNum));

                comboNum++;
                score += 5 + 3 * comboNum;
                UM.UpdateScore(score);
            }
            SM.Oasis.Play();
            nowMap.GainTree(nowTileIndex);
            DecideTree(nowMap.DecideTree(nowTileIndex));
        }
        yield return new WaitForSeconds(0.4f);
        isMove = false;
    }
    //시작하기전 각종 설정들을 놓고
    public IEnumerator StartGame()
    {
        // Sets up the start with fixed delays: input opens after 1 s, movement is armed, then
        // after another second it waits for the UI.
        yield return new WaitForSeconds(1.0f);
        isReadyComple = true;

        isMove = true;

        yield return new WaitForSeconds(1.0f);

        //UI를 다 출력하면 시점을 시작
        while (true)
        {
            // Checked once per frame until the UI reports ready; then the first tile ahead is
            // lowered, the state goes to GOING, the hop loop starts and tile 0 is seeded.
            if (isReadyUI)
            {
                UnexpressTile(true, 1);
                nowGameState = GAMESTATE.GOING;
                StartCoroutine(DuringMove());
                nowMap.EmptyToSeed(0);
                break;
            }
            yield return null;
        }


    }

    //키체인지 , 함수안에 왼쪽타일 , 오른쪽타일 , 가운데타일 조건해서 함수 부르기
    public void ChangeKeyState(KEYSTATE keyState)
    {
        // First branch is normal judging, second is fever judging, third catches any extra key in
        // the same window. On the first map's tile 0 every miss is forgiven, so an early key there
        // costs nothing.
        if (nowKeyState == KEYSTATE.NOTHING && isReadyComple == true && isFeverPrime == false)
        {
            nowKeyState = keyState;
            if (nowTileType == TILETYPE.NOTHING)
            {

                if (nowKeyState == KEYSTATE.LEFT)
                {
                    // Pressing a side key on an empty tile is a miss, except on tile 0 of the tag
                    // FirstMap map.
                    if (!(nowMap.tag == "FirstMap") || nowTileIndex != 0) FalseControl();
                }
                else if (nowKeyState == KEYSTATE.RIGHT)
                {
                    if (!(nowMap.tag == "FirstMap") || nowTileIndex != 0) FalseControl();
                }
                else if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    // The middle key on an empty tile is the correct answer: it plants a seed on
                    // the control-cursor tile, which trails the player's tile.
                    if (!(nowMap.tag == "FirstMap") || nowTileIndex != 0)
                    {
                        mainCamera.CloseUpCamera(3f, 0.2f);//성공시 카메라가 그 타일로 가면서 확대
                        scarecrowAnimator.SetTrigger("SpinAttack");
                        SM.Seeding.Play();
                        mapList[nowMapIndexWhenControl].EmptyToSeed(nowTileIndexWhenControl);
                    }
                }
            }
            else if (nowTileType == TILETYPE.LEFT)
            {
                // LEFT tiles only accept the left key; success just zooms the camera and leaves
                // the speed unchanged.
                if (nowKeyState == KEYSTATE.LEFT)
                {
                    mainCamera.CloseUpCamera(3f, 0.2f);//성공시 카메라가 그 타일로 가면서 확대
                }
                else if (nowKeyState == KEYSTATE.RIGHT)
                {
                    FalseControl();
                }
                else if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    FalseControl();
                }
            }
            else if (nowTileType == TILETYPE.RIGHT)
            {
                if (nowKeyState == KEYSTATE.LEFT)
                {
                    FalseControl();
                }
                else if (nowKeyState == KEYSTATE.RIGHT)
                {
                    mainCamera.CloseUpCamera(3f, 0.2f); //성공시 카메라가 그 타일로 가면서 확대
                }
                else if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    FalseControl();
                }
            }
            else if (nowTileType == TILETYPE.COMING) //귀환 가는 타일이면(별)(일단 텅빈공간)
            {
                SM.Wrong.Play();
                UM.SpeedBarShake();
                animationSpeed = 1.8f;

                AskAD();
            }
            else if (nowTileType == TILETYPE.STAGE) //특정한 스테이지 타일이면(주마니)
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
                    // A hit slows the beat by 0.1 but not below a floor: 1.55 becomes 1.45, while
                    // 1.38 snaps up to 1.3, so the result never drops below 1.3.
                    SM.Oasis.Play();
                    if (animationSpeed > 1.4f)
                    {
                        animationSpeed -= 0.1f;
                    }
                    else
                    {
                        animationSpeed = 1.3f;
                    }
                    mainCamera.CloseUpCamera(3f, 0.2f); //성공시 카메라가 그 타일로 가면서 확대
                    // Each STAGE hit also adds to the fever gauge.
                    PlusLevelCount();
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
                    // Same slowdown as STAGE hits but without filling the fever gauge.
                    if (animationSpeed > 1.4f)
                    {
                        animationSpeed -= 0.1f;
                    }
                    else
                    {
                        animationSpeed = 1.3f;
                    }
                    mainCamera.CloseUpCamera(3f, 0.2f); //성공시 카메라가 그 타일로 가면서 확대
                }
            }
        }
        else if (nowKeyState == KEYSTATE.NOTHING && isReadyComple == true && isFeverPrime == true)
        {
            // In fever mode wrong keys cost nothing; only the middle key on an empty tile acts,
            // seeding the cursor tile.
            nowKeyState = keyState;
            if (nowTileType == TILETYPE.NOTHING)
            {

                if (nowKeyState == KEYSTATE.LEFT) //nohting,left 상태
                {
                }
                else if (nowKeyState == KEYSTATE.RIGHT)
                {
                }
                else if (nowKeyState == KEYSTATE.MIDDLE)
                {
                    mainCamera.CloseUpCamera(3f, 0.2f);//성공시 카메라가 그 타일로 가면서 확대
                    scarecrowAnimator.SetTrigger("SpinAttack");
                    SM.Seeding.Play();
                    mapList[nowMapIndexWhenControl].EmptyToSeed(nowTileIndexWhenControl);
                }
            }
        }
        else if (isReadyComple == true && isFeverPrime == false)
        {
            // Reached when a key was already taken in this window: any second press counts as a
            // miss, except on tile 0 of the first map.
            if (!(nowMap.tag == "FirstMap") || nowTileIndex != 0) FalseControl();
        }
    }



    //move함수를 루틴으로 바꿔서 비교할수 있게 만들려고
    //움직임 2가지 경우(내려갈 때 , 현재 타일 6번쨰)
    public IEnumerator DuringMove()
    {
        // One beat of the forward loop: wait one hop length (0.1 s in fever), step nowTileIndex,
        // wrapping to tile 0 of the next map at the last tile, and hand off to MoveTile. MoveTile
        // starts this coroutine again, so the loop runs until isMove or isTravel is cleared.
        if (isMove)
        {
            if (nowGameState == GAMESTATE.GOING)
            {
                yield return new WaitForSeconds(0.667f * (1.0f / animationSpeed));
            }
            else if (nowGameState == GAMESTATE.FEVER)
            {
                yield return new WaitForSeconds(0.1f);
            }
            isReadyComple = true;
            // At the last tile the next map must already be in mapList, which the CreatMap calls
            // in Awake and Update provide.
            if (nowTileIndex == nowMap.tileNum - 1)
            {
                ChangeNowMap(mapList[nowMapIndex + 1]);
                nowTileIndex = 0;
            }
            else
            {
                nowTileIndex++;
            }
            MoveTile(nowMap.tile[nowTileIndex]);




            //컨트롤 상태를 조정시켜준다
            if (nowGameState == GAMESTATE.GOING)
            {
                // The control window runs alongside the hop, so the key is judged partway through
                // each beat.
                StartCoroutine(ChangeControlState());
            }
            else if (nowGameState == GAMESTATE.FEVER)
            {
                StartCoroutine(FeverChangeControlState());
            }



        }
        // If movement was stopped, nothing is scheduled; in GOING this only re-arms isMove for the
        // next caller of DuringMove.
        if (!isMove)
        {
            if (nowGameState == GAMESTATE.GOING)
            {
                isMove = true;
            }
        }
    }

    //반대 방향일 때 움직임
    public IEnumerator DuringDown()
    {
        // Collapse loop while coming: shake the tile at the control cursor, lower it after 0.3 s,
        // and end the game if that tile is the player's. Then step the cursor one tile toward
        // home, wrapping to the previous map's last tile, and wait.
        while (nowGameState == GAMESTATE.COMING)
        {
            mapList[nowMapIndexWhenControl].tile[nowTileIndexWhenControl].DOShakePosition(0.3f, 0.1f, 10, 1, false);
            yield return new WaitForSeconds(0.3f);
            DownTile(0);


            //출발 한 타일인 경우 게임 오버.
            if (nowTileIndexWhenControl == nowTileIndex && nowMapIndexWhenControl == nowMapIndex)
            {
                // GameClear, called next, replaces this state with GAMECLEAR; either way the loop
                // ends because the state is no longer COMING.
                nowGameState = GAMESTATE.GAMEOVER;
                GameClear();
                scarecrow.transform.DOMoveY(scarecrow.transform.position.y - 1.6f, 0.667f);
            }

            if (nowTileIndexWhenControl == 0)
            {
                nowMapIndexWhenControl -= 1;
                nowTileIndexWhenControl = mapList[nowMapIndexWhenControl].tileNum - 1;
            }
            else
            {
                nowTileIndexWhenControl -= 1;
            }

            if (nowMapIndex != nowMapIndexWhenControl)
            {
                // Distance when the cursor is on the next map: cursor index plus tiles left on the
                // player's map. For example, with player on tile 8 of a 10-tile map and cursor on
                // tile 1 of the next, 1 + (10 - 8) = 3.
                controlAndNowDis = nowTileIndexWhenControl + (nowMap.tileNum - nowTileIndex);
            }
            else
            {
                controlAndNowDis = nowTileIndexWhenControl - nowTileIndex;
            }

            // The front closes in quickly while far and slows near the player: more than 2 tiles
            // away gives a 0.35 s step including the shake, 2 tiles gives 0.5 s, 1 or less gives
            // 0.6 s.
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
    /// Places the collapse start and clears tiles ahead of it before DuringDown begins.
    /// </summary>
    public IEnumerator TileDownInit(int initTileNum)
    {
        // The cursor stays on the player's tile if it is already there; otherwise it starts one
        // tile ahead. Either way it is moved onto the player's map.
        if (nowTileIndex == nowTileIndexWhenControl)
        {
            nowTileIndexWhenControl = nowTileIndex;
        }
        else
        {
            nowTileIndexWhenControl = nowTileIndex + 1;
        }
        nowMapIndexWhenControl = nowMapIndex;



        // Moves the start expressForwardTileNum tiles further ahead, wrapping to tile 0 of the
        // next map.
        for (int i = 0; i < expressForwardTileNum; i++)
        {
            if (nowTileIndexWhenControl == nowMap.tileNum - 1)
            {
                nowTileIndexWhenControl = 0;
                nowMapIndexWhenControl += 1;
            }
            else
            {
                nowTileIndexWhenControl += 1;
            }
        }
        // Waits one second, the length of the scarecrow's turn in ChangeTravelState.
        yield return new WaitForSeconds(1.0f);
        // For each of initTileNum steps, lowers the tile just past the cursor and advances the
        // cursor, 0.2 s apart. With 5 this takes one second and leaves the collapse front 5 tiles
        // further out.
        for (int i = 0; i < initTileNum; i++)
        {

            if (nowTileIndexWhenControl == mapList[nowMapIndexWhenControl].tileNum - 1)
            {

                ToComingUnexpressTile(1);
                nowTileIndexWhenControl = 0;
                nowMapIndexWhenControl += 1;
            }
            else
            {
                ToComingUnexpressTile(1);
                nowTileIndexWhenControl += 1;
            }
            yield return new WaitForSeconds(0.2f);

        }
        StartCoroutine(DuringDown());
    }

    //전방 이동(기본 이동)
    //목적지에 도착했을때 speed 입력
    public void MoveTile(Transform moveTile)
    {
        // Only hops while heading outward. Each hop lowers the tile expressForwardTileNum ahead,
        // faces the scarecrow toward the target on the horizontal plane only, and slides the
        // player there over one hop length. The slide uses jump power 0, so the height is pinned
        // at 0.
        if (isTravel == true)
        {
            UnexpressTile(true, expressForwardTileNum);
            scarecrow.transform.transform.forward = new Vector3(moveTile.position.x - scarecrow.transform.position.x, 0, moveTile.position.z - scarecrow.transform.position.z);
            SM.Jumping.Play();
            player.transform.DOJump(new Vector3(moveTile.position.x, 0, moveTile.position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false);


            scarecrowAnimator.SetBool("JumpForward", true);
            scarecrowAnimator.SetTrigger("JumpTrigger");


            // Closes the loop: DuringMove waits one hop length and calls MoveTile again.
            StartCoroutine(DuringMove()); //움직이기
        }

    }
    /// <summary>
    /// Fever version of the control window. It adds nowLevel points, waits only 0.035 s, and seeds
    /// the cursor tile by itself when it is empty. It never counts a miss, then advances the cursor
    /// like ChangeControlState.
    /// </summary>
    public IEnumerator FeverChangeControlState()
    {
        score += nowLevel;
        UM.UpdateScore(score);

        nowControlState = CONTROLSTATE.AFTERBOUNCE;
        yield return new WaitForSeconds(0.035f);

        //정답을 맞추면 enum=nothing이 되서 넘어가고, 틀리면 false함수에서 정답으로 바뀐다.
        if (nowTileType == TILETYPE.NOTHING)
        {
            SM.Seeding.Play();
            mapList[nowMapIndexWhenControl].EmptyToSeed(nowTileIndexWhenControl);
        }
        //원래 상태로 되돌림
        nowControlState = CONTROLSTATE.BEFOREBOUNCE;
        nowKeyState = KEYSTATE.NOTHING;

        if (mapList[nowMapIndexWhenControl].tileNum - 1 == nowTileIndexWhenControl)
        {
            nowTileIndexWhenControl = 0;
            nowMapIndexWhenControl++;
        }
        else
        {
            nowTileIndexWhenControl++;
        }

        //컨트롤 하는 타일의 타입을 갱신
        nowTileType = mapList[nowMapIndexWhenControl].typeTile[nowTileIndexWhenControl];

    }

    /// <summary>
    /// Adds nowLevel points for the hop and waits 35% of a hop: at speed 1.3 that is 0.667 / 1.3 *
    /// 0.35, about 0.18 s. Then it judges the key, resets the key state and moves the control
    /// cursor one tile forward.
    /// </summary>
    public IEnumerator ChangeControlState()
    {
        score += nowLevel;
        UM.UpdateScore(score);

        nowControlState = CONTROLSTATE.AFTERBOUNCE;
        yield return new WaitForSeconds(0.667f * (1.0f / animationSpeed) * 0.35f);

        // Only side and circle tiles demand a key; leaving an empty or other tile unanswered costs
        // nothing.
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

        //원래 상태로 되돌림
        nowControlState = CONTROLSTATE.BEFOREBOUNCE;
        nowKeyState = KEYSTATE.NOTHING;

        // Advance with wrap: past the last tile of a map the cursor moves to tile 0 of the next
        // map in mapList.
        if (mapList[nowMapIndexWhenControl].tileNum - 1 == nowTileIndexWhenControl)
        {
            nowTileIndexWhenControl = 0;
            nowMapIndexWhenControl++;
        }
        else
        {
            nowTileIndexWhenControl++;
        }

        //컨트롤 하는 타일의 타입을 갱신
        nowTileType = mapList[nowMapIndexWhenControl].typeTile[nowTileIndexWhenControl];

    }

    /// <summary>
    /// A miss plays a sound, shakes the camera and raises the beat by 0.07, keeping the animator in
    /// step. Ignoring creep, seven misses from 1.3 reach 1.79 and the eighth reaches 1.86, which
    /// triggers AskAD in Update.
    /// </summary>
    public void FalseControl()
    {
        SM.Miss.Play();
        mainCamera.ShakeCameraPosition(0.4f, 0.15f, 20, 10f);
        animationSpeed += 0.07f;

        scarecrowAnimator.speed = animationSpeed;
    }

    /// <summary>
    /// Freezes scaled time, which also stops WaitForSeconds coroutines. The first time it stops the
    /// scarecrow and shows the ad popup; later calls turn the run homeward at once through
    /// ChangeComing.
    /// </summary>
    public void AskAD()
    {
        Time.timeScale = 0f;
        isADActive = true;
        if (isSeenAD == false)
        {
            mainCamera.ShakeCameraPosition(0.4f, 0.15f, 20, 10f);

            isMove = false;

            isTravel = false;

            scarecrowAnimator.SetBool("JumpForward", false);

            UM.AdsPopUpActive();
            isSeenAD = true;
        }
        else if (isSeenAD == true)
        {
            ChangeComing();
        }
    }

    /// <summary>
    /// Restores time, turns the scarecrow around over 0.3 s, stops forward movement and hands over
    /// to ChangeTravelState.
    /// </summary>
    public void ChangeComing()
    {
        Time.timeScale = 1f;
        scarecrow.transform.DORotate(scarecrow.transform.rotation.eulerAngles + new Vector3(0, 180, 0), 0.3f, RotateMode.Fast);

        isMove = false;

        isTravel = false;


        scarecrowAnimator.SetBool("JumpForward", false);

        ChangeTravelState();

    }
    #region 주사위 움직임

    //isOverNowMap: 해당 맵에서 이동하고도 남, 넘어가면 true(false이면 다시 호출이 안됨)
    //tmpEnd : 남은 주사위 수
    private void GoingPlayerMove(int destination, bool isOverNowMap, int tmpEndDis)
    {
        // Hop chain for dice moves. Each hop's tween completion calls this method again, and
        // nowTileIndex is raised right after the hop is scheduled, so it already names the target
        // tile. At destination, a move that spills over continues on the next map; otherwise the
        // jump pose ends.
        scarecrowAnimator.SetBool("JumpForward", true);
        if (destination - nowTileIndex > 0) // destination - nowTileIndex > 0
        {
            scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex + 1].position.x - scarecrow.transform.position.x, 0, nowMap.tile[nowTileIndex + 1].position.z - scarecrow.transform.position.z);
            // Both branches schedule the same hop and differ only in the flag passed to the next
            // call; DOPause stops any tween still running on the player first.
            if (isOverNowMap)
            {
                scarecrowAnimator.SetTrigger("JumpTrigger");
                Debug.Log(1);
                player.transform.DOPause();
                SM.Jumping.Play();
                player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex + 1].position.x, 0, nowMap.tile[nowTileIndex + 1].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(() => GoingPlayerMove(destination, true, tmpEndDis));
                Debug.Log(2);


            }
            else if (!isOverNowMap)
            {
                scarecrowAnimator.SetTrigger("JumpTrigger");
                Debug.Log(3);
                player.transform.DOPause();
                SM.Jumping.Play();
                player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex + 1].position.x, 0, nowMap.tile[nowTileIndex + 1].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(() => GoingPlayerMove(destination, false, tmpEndDis));
                Debug.Log(4);

            }

            nowTileIndex++;


        }
        else if (isOverNowMap) //destination == nowMap.tileNum - 1
        {
            remainDice = remainDice - tmpEndDis;

            ChangeNowMap(mapList[nowMapIndex + 1]);
            nowTileIndex = 0;

            scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex].position.x - scarecrow.transform.position.x, 0, nowMap.tile[nowTileIndex].position.z - scarecrow.transform.position.z);
            SM.Jumping.Play();
            player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex].position.x, 0, nowMap.tile[nowTileIndex].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(CalMove);

        }
        else
        {
            scarecrowAnimator.SetBool("JumpForward", false);
        }

    }

    /// <summary>
    /// Backward twin of GoingPlayerMove, stepping nowTileIndex down one hop at a time toward
    /// destination. At destination a spill-over continues on the previous map, or on map 0 ends the
    /// game. A plain arrival resolves the landing tile: harvest, chain or combo break.
    /// </summary>
    private void ComingPlayerMove(int destination, bool isOverNowMap, int tmpEndDis)
    {
        if (nowTileIndex - destination > 0)
        {
            scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex - 1].position.x - scarecrow.transform.position.x, 0, nowMap.tile[nowTileIndex - 1].position.z - scarecrow.transform.position.z);

            if (isOverNowMap)
            {
                scarecrowAnimator.SetTrigger("JumpTrigger");
                SM.Jumping.Play();
                player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex - 1].position.x, 0, nowMap.tile[nowTileIndex - 1].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(() => ComingPlayerMove(destination, true, tmpEndDis));

            }
            else if (!isOverNowMap)
            {
                scarecrowAnimator.SetTrigger("JumpTrigger");
                SM.Jumping.Play();
                player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex - 1].position.x, 0, nowMap.tile[nowTileIndex - 1].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(() => ComingPlayerMove(destination, false, tmpEndDis));

            }
            nowTileIndex--;
        }
        else if (isOverNowMap)
        {
            // Crossing back a map subtracts the tiles already walked from comingExpressNum, then
            // hops onto the previous map's last tile and lets CalMove walk the rest.
            if (nowMapIndex != 0)
            {

                comingExpressNum = comingExpressNum - tmpEndDis;

                ChangeNowMap(mapList[nowMapIndex - 1]);
                nowTileIndex = nowMap.tileNum - 1;


                scarecrow.transform.transform.forward = new Vector3(nowMap.tile[nowTileIndex].position.x - scarecrow.transform.position.x, 0, nowMap.tile[nowTileIndex].position.z - scarecrow.transform.position.z);
                SM.Jumping.Play();
                player.transform.DOJump(new Vector3(nowMap.tile[nowTileIndex].position.x, 0, nowMap.tile[nowTileIndex].position.z), 0f, 1, 0.667f * (1.0f / animationSpeed), false).OnComplete(CalMove);

            }
            else
            {
                // On map 0 there is no earlier map, so the walk ends and GameClear runs after one
                // hop length.
                destination = nowTileIndex;
                comingExpressNum = 0;
                Invoke("GameClear", 0.667f * (1.0f / animationSpeed));
            }
        }
        else ///nowMap.tileNum - 1
        {
            scarecrowAnimator.SetBool("JumpForward", false);
            comingExpressNum = 0;
            // Cleared before the harvest, so that a chained hop that CalMove starts below keeps
            // isMove until it lands.
            isMove = false;
            // Harvest on the landing tile, then a chain check on the tile behind it. If that tile
            // is TREE or STAGE, or LEFT/RIGHT on a stage 3 to 5 map, the speed jumps to 5, giving
            // 0.13 s hops, and one more step is walked.
            if (nowMap.typeTile[nowTileIndex] == TILETYPE.TREE || nowMap.typeTile[nowTileIndex] == TILETYPE.STAGE)
            {
                SM.Oasis.Play();
                nowMap.GainTree(nowTileIndex);
                DecideTree(nowMap.DecideTree(nowTileIndex));
                if (comboNum == 0)
                {
                    score += 5;
                    UM.UpdateScore(score);
                    comboNum++;
                }
                else
                {

                    mainCamera.CloseUpCamera(3.5f, 0.2f);
                    StartCoroutine(UM.ComboPlay(comboNum));

                    comboNum++;
                    score += 5 + 3 * comboNum;
                    UM.UpdateScore(score);
                }
                // On tile 0 of a later map the tile behind is the previous map's last tile; on the
                // first map's tile 0 there is nothing behind, so no chain and no speed change.
                if (nowTileIndex == 0 && !(nowMap.tag == "FirstMap"))
                {
                    if (mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.TREE || mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.STAGE || ((mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.LEFT || mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.RIGHT) && (mapList[nowMapIndex - 1].stageNum == 5 || mapList[nowMapIndex - 1].stageNum == 4 || mapList[nowMapIndex - 1].stageNum == 3)))
                    {
                        animationSpeed = 5f;
                        comingExpressNum++;
                        CalMove();
                    }
                    else
                    {
                        // With no chain, the walk speed returns to 1.8.
                        animationSpeed = 1.8f;
                    }
                }
                else if (nowTileIndex != 0)
                {
                    if (nowMap.typeTile[nowTileIndex - 1] == TILETYPE.TREE || nowMap.typeTile[nowTileIndex - 1] == TILETYPE.STAGE || ((nowMap.typeTile[nowTileIndex - 1] == TILETYPE.LEFT || nowMap.typeTile[nowTileIndex - 1] == TILETYPE.RIGHT) && (nowMap.stageNum == 5 || nowMap.stageNum == 4 || nowMap.stageNum == 3)))
                    {
                        animationSpeed = 5f;
                        comingExpressNum++;
                        CalMove();
                    }
                    else
                    {
                        animationSpeed = 1.8f;
                    }
                }
                else if (nowTileIndex == 0 && nowMap.tag == "FirstMap"){

                }
            }
            else
            {
                // LEFT/RIGHT tiles on stage 3 to 5 maps count as bonus landings: sound and
                // close-up, no score, but the same chain check.
                if ((nowMap.typeTile[nowTileIndex] == TILETYPE.RIGHT || nowMap.typeTile[nowTileIndex] == TILETYPE.LEFT) && (nowMap.stageNum == 5 || nowMap.stageNum == 4 || nowMap.stageNum == 3))
                {
                    SM.Oasis.Play();
                    mainCamera.CloseUpCamera(3.5f, 0.2f);

                    Debug.Log("녹색테스트1");
                    if (nowTileIndex == 0 && !(nowMap.tag == "FirstMap"))
                    {
                        Debug.Log("녹색테스트2");
                        if (mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.TREE || mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.STAGE || ((mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.LEFT || mapList[nowMapIndex - 1].typeTile[mapList[nowMapIndex - 1].tileNum - 1] == TILETYPE.RIGHT) && (mapList[nowMapIndex - 1].stageNum == 5 || mapList[nowMapIndex - 1].stageNum == 4 || mapList[nowMapIndex - 1].stageNum == 3)))
                        {

                            animationSpeed = 5f;
                            comingExpressNum++;
                            CalMove();
                            Debug.Log("녹색테스트3");
                        }
                        else
                        {
                            animationSpeed = 1.8f;
                        }
                    }
                    else if (nowTileIndex != 0)
                    {
                        Debug.Log("녹색테스트4");
                        if (nowMap.typeTile[nowTileIndex - 1] == TILETYPE.TREE || nowMap.typeTile[nowTileIndex - 1] == TILETYPE.STAGE || ((nowMap.typeTile[nowTileIndex - 1] == TILETYPE.LEFT || nowMap.typeTile[nowTileIndex - 1] == TILETYPE.RIGHT) && (nowMap.stageNum == 5 || nowMap.stageNum == 4 || nowMap.stageNum == 3)))
                        {
                            Debug.Log("녹색테스트5");
                            animationSpeed = 5f;
                            comingExpressNum++;
                            CalMove();
                        }
                        else
                        {
                            animationSpeed = 1.8f;
                        }
                    }
                    else if (nowTileIndex == 0 && nowMap.tag == "FirstMap"){

                    }
                }
                else
                {
                    // Landing on anything else except AFTERTREE breaks the combo.
                    if (nowMap.typeTile[nowTileIndex] != TILETYPE.AFTERTREE)
                    {
                        if (nowMap.tag != "FisrtMap" && nowTileIndex!=0)
                        {
                           SM.Miss.Play();
                        }
                        UM.ComboTextFalse();
                        comboNum = 0;
                    }
                }


            }


        }
        // Back on tile 0 of map 0 and stopped: the score gets a 50% bonus in integer math, so 101
        // becomes 151, then the game clears.
        if (isTravel == false && nowMapIndex == 0 && nowTileIndex == 0 && isMove == false)
        {

            score = score + score / 2;
            UM.UpdateScore(score);
            UM.ClearBonus();
            Invoke("GameClear", 0.01f);
        }
    }
    /// <summary>
    /// Ends the run: best score and leaderboard are updated only on a new record, and the state
    /// becomes GAMECLEAR.
    /// </summary>
    void GameClear()
    {
        SM.Finish.Play();
        scarecrowAnimator.SetBool("JumpForward", false);
        if (score > DataManager.getInstance.bestScore)
        {
            DataManager.getInstance.UpdateBestScore(score);
            UIManager.GameClear(true);
            GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", score);
        }
        else
        {
            UIManager.GameClear(false);
        }

        // Only the highest threshold reached is unlocked, so a score of 12000 unlocks the 10000
        // achievement only.
        if (score >= 50000)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_5");
        }
        else if (score >= 30000)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_4");
        }
        else if (score >= 10000)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_3");
        }
        else if (score >= 5000)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_2");
        }
        else if (score >= 1000)
        {
            GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_1");
        }
        nowGameState = GAMESTATE.GAMECLEAR;
    }
    /// <summary>
    /// Starts a dice walk. While going it walks remainDice tiles forward; while coming it walks
    /// comingExpressNum tiles back. It runs only while the UI reports the game as still on.
    /// </summary>
    public void CalMove()
    {
        if (nowGameState == GAMESTATE.GOING && UIManager.isGameOver == false)
        {
            isMove = true;
            // If the dice reach the map end, walk to the last tile and let GoingPlayerMove spill
            // onto the next map; otherwise the target lies on this map.
            if (remainDice >= nowMap.tileNum - nowTileIndex)
            {
                int tmpEndDis = nowMap.tileNum - nowTileIndex;

                GoingPlayerMove(nowMap.tileNum - 1, true, tmpEndDis);
            }
            else
            {
                GoingPlayerMove((nowTileIndex + remainDice), false, 0);
                //끝
            }
        }
        else if (nowGameState == GAMESTATE.COMING && UIManager.isGameOver == false && UIManager.isGameClear == false)
        {
            isMove = true;
            // Walking back past tile 0 counts the hop onto the previous map: from tile 2 with 5
            // raised, tmpEndDis is 3 (tiles 1, 0 and the previous map's last tile), leaving 2 for
            // the next CalMove.
            if (comingExpressNum > nowTileIndex)
            {
                int tmpEndDis = nowTileIndex + 1;

                ComingPlayerMove(0, true, tmpEndDis);
            }
            else
            {
                ComingPlayerMove((nowTileIndex - comingExpressNum), false, 0);
                //끝
            }
        }
    }
    #endregion
    //회전타일 배열 생성
    public void SetTurnTile(int[] tile, ref int[] beSetTile)
    {
        // Copies tile into a fresh array and assigns it through ref, so the caller's field gets a
        // new array the same length as tile.
        beSetTile = new int[tile.Length];
        for (int i = 0; i < tile.Length; i++)
        {
            beSetTile[i] = tile[i];
        }
    }
    //귀환 모드-> 튀어나오는 타일 처리
    public void ComingPlayerDirection(bool isRight)
    {
        // Each home-tap tries to raise the coming-cursor tile. A correct direction raises one more
        // tile behind the player; a wrong one drops all raised tiles through HomeControlDelay.
        // With no tiles raised, the cursor restarts at the player.
        if (comingExpressNum == 0)
        {
            comingMapIndex = nowMapIndex;
            comingTileIndex = nowTileIndex;
        }



        // On tile 0 of map 0 the way home is raised to its start, so a tap has nothing left to
        // raise.
        if (!isMove && !(comingMapIndex == 0 && comingTileIndex == 0))
        {
            bool isTurn = false;
            bool isChangeMap;

            // Placeholder only; SetTurnTile replaces it with a copy of the map's turn tile list.
            int[] tmpArr = new int[1];
            SetTurnTile(mapList[comingMapIndex].turnTile, ref tmpArr);

            // From tile 0 the cursor must move onto the previous map after this tap.
            if (comingTileIndex == 0)
            {
                isChangeMap = true;
            }
            else
                isChangeMap = false;

            //**타일을 튀어나올 수 있는 타일인지 체크
            for (int i = 0; i < tmpArr.Length; i++)
            {
                if (comingTileIndex == tmpArr[i])
                {
                    isTurn = true;
                    break;
                }
            }

            // The correct key depends on layout and tile. On a zigzag (isWidth) tile, right is
            // correct on a turn tile and left elsewhere. On a spiral tile it is the reverse.
            if (isRight)
            {
                //지그재그
                if (mapList[comingMapIndex].tileInfo[comingTileIndex].isWidth)
                {

                    //타일이 회전 타일인 경우
                    if (isTurn)
                    {
                        comingExpressNum++;
                        ExpressTile(false, comingExpressNum);
                    }
                    //아닌경우
                    else
                    {
                        HomeControlDelay();

                    }
                }
                //나선형
                else
                {
                    //잠시 튀어나옴 방지
                    if (isTurn)
                    {
                        HomeControlDelay();
                    }
                    else
                    {
                        comingExpressNum++;
                        ExpressTile(false, comingExpressNum);

                    }
                }
            }
            else
            {
                //지그재그
                if (mapList[comingMapIndex].tileInfo[comingTileIndex].isWidth)
                {
                    //잠시 튀어나옴 방지
                    if (isTurn)
                    {
                        HomeControlDelay();
                    }
                    else
                    {
                        comingExpressNum++;
                        ExpressTile(false, comingExpressNum);

                    }
                }
                //나선형
                else
                {
                    //타일이 회전 타일인 경우
                    if (isTurn)
                    {
                        comingExpressNum++;
                        ExpressTile(false, comingExpressNum);
                    }
                    //아닌경우
                    else
                    {
                        HomeControlDelay();
                    }
                }
            }


            // The cursor steps back even after a wrong tap, but comingExpressNum is then 0, so the
            // next tap resets it to the player.
            if (isChangeMap)
            {
                comingMapIndex -= 1;
                comingTileIndex = mapList[comingMapIndex].tileNum - 1;
            }
            else
            {
                comingTileIndex -= 1;
            }
        }

    }

    /// <summary>
    /// Wrong-tap penalty: lowers every tile on the maps from the player's map back to the
    /// coming-cursor map, only those before the player on its own map. It then shakes the camera
    /// and clears the raised count.
    /// </summary>
    void HomeControlDelay()
    {

        for (int i = nowMapIndex; i > comingMapIndex - 1; i--)
        {
            for (int j = 0; j < mapList[i].tileNum; j++)
            {

                if (i == nowMapIndex)
                {
                    if (j < nowTileIndex)
                    {
                        mapList[i].UnexpressTile(j, animationSpeed);
                    }
                }
                else
                {
                    mapList[i].UnexpressTile(j, animationSpeed);
                }
            }
        }
        mainCamera.ShakeCamera(2f, 1, 10);
        comingExpressNum = 0;
    }

    /// <summary>
    /// 여러개 취합해서 이동
    /// </summary>
    public void ComingPlayerMove()
    {
        // Walk-home trigger when stopped: lowers the same tile range as HomeControlDelay first,
        // then CalMove walks back comingExpressNum tiles, which keeps its value.
        if (!isMove)
        {
            //이동하자마자 펼칠 타일 초기화

            for (int i = nowMapIndex; i > comingMapIndex - 1; i--)
            {
                for (int j = 0; j < mapList[i].tileNum; j++)
                {

                    if (i == nowMapIndex)
                    {
                        if (j < nowTileIndex)
                        {
                            mapList[i].UnexpressTile(j, animationSpeed);
                        }
                    }
                    else
                    {
                        mapList[i].UnexpressTile(j, animationSpeed);
                    }
                }
            }

            CalMove();
        }
    }

    /// <summary>
    /// Steps nowMapIndex forward or back according to isTravel and reloads nowMap, nowLevel and
    /// turnTile from the list entry at the new index.
    /// </summary>
    public void ChangeNowMap(MapManager setMap)
    {
        if (isTravel)
        {
            nowMapIndex++;
        }
        else if (!isTravel)
        {
            nowMapIndex--;
        }
        nowMap = mapList[nowMapIndex];
        nowLevel = nowMap.stageNum; //한 칸마다 얻는 점수는 현재 맵단계
        SetTurnTile(nowMap.turnTile, ref turnTile);


    }
    /// <summary>
    /// Weighted pick. For weights [3, 1, 6] the total is 10 and randomPoint falls in 0 to 9: 0 to 2
    /// picks 0, 3 picks 1, 4 to 9 picks 2.
    /// </summary>
    int RandomMapSet(int[] mapLevelProb)
    {
        int total = 0;
        for (int i = 0; i < mapLevelProb.Length; i++)
        {
            total += mapLevelProb[i];
        }

        int randomPoint = Random.Range(0, total);
        int checkPointSum = 0;

        for (int i = 0; i < mapLevelProb.Length; i++)
        {
            if (checkPointSum <= randomPoint && randomPoint < checkPointSum + mapLevelProb[i])
            {
                return i;
            }
            else
            {
                checkPointSum += mapLevelProb[i];
            }
        }
        // Reached only when no band matched, for example when every weight is zero; the last
        // prefab is used.
        return (mapLevelProb.Length - 1);
    }
    /// <summary>
    /// Appends one map from the pool whose band contains the current map count. Once the count
    /// exceeds levelMapCount[4], nothing is added.
    /// </summary>
    public void CreatMap()
    {
        if (0 <= mapList.Count && mapList.Count <= levelMapCount[0])
        {
            int randomMapIndex = RandomMapSet(mapLevel1Prob);
            // The new map is placed relative to the last map by half its size less one on each
            // axis: width 7 and height 5 give an offset of (3, 0, 2).
            mapList.Add(Instantiate(mapLevel1[randomMapIndex], mapList[mapList.Count - 1].transform.position + new Vector3(((mapList[mapList.Count - 1].width - 1) * 0.5f), 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (levelMapCount[0] < mapList.Count && mapList.Count <= levelMapCount[1])
        {
            int randomMapIndex = RandomMapSet(mapLevel2Prob);
            mapList.Add(Instantiate(mapLevel2[randomMapIndex], mapList[mapList.Count - 1].transform.position + new Vector3(((mapList[mapList.Count - 1].width - 1) * 0.5f), 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());

        }
        else if (levelMapCount[1] < mapList.Count && mapList.Count <= levelMapCount[2])
        {
            int randomMapIndex = RandomMapSet(mapLevel3Prob);
            mapList.Add(Instantiate(mapLevel3[randomMapIndex], mapList[mapList.Count - 1].transform.position + new Vector3(((mapList[mapList.Count - 1].width - 1) * 0.5f), 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (levelMapCount[2] < mapList.Count && mapList.Count <= levelMapCount[3])
        {
            int randomMapIndex = RandomMapSet(mapLevel4Prob);
            mapList.Add(Instantiate(mapLevel4[randomMapIndex], mapList[mapList.Count - 1].transform.position + new Vector3(((mapList[mapList.Count - 1].width - 1) * 0.5f), 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
        else if (levelMapCount[3] < mapList.Count && mapList.Count <= levelMapCount[4])
        {
            int randomMapIndex = RandomMapSet(mapLevel5Prob);
            mapList.Add(Instantiate(mapLevel5[randomMapIndex], mapList[mapList.Count - 1].transform.position + new Vector3(((mapList[mapList.Count - 1].width - 1) * 0.5f), 0, (mapList[mapList.Count - 1].height - 1) * 0.5f), Quaternion.identity).GetComponent<MapManager>());
        }
    }
    public void IsMoveFalse()
    {
        isMove = false;
    }

    /// <summary>
    /// Entry point for a dice result: stores it and starts the walk.
    /// </summary>
    void PassDiceResult(int diceResult)
    {
        remainDice = diceResult;
        CalMove();
    }

    /// <summary>
    /// Releases movement and restores the camera focus.
    /// </summary>
    public void KillEnermy()
    {
        mainCamera.UnFocus(true);
        isMove = false;

    }

    /// <summary>
    /// Like KillEnermy but unfocuses with false and also calls UM.HomeKeyDown.
    /// </summary>
    public void FailToKillEnermy()
    {
        isMove = false;
        mainCamera.UnFocus(false);
        UM.HomeKeyDown();
    }


    //튀어나오는 타일 다운
    //diceValue: 다운시킬 타일
    public void DownTile(int diceValue)
    {
        // Lowers the tile diceValue steps behind the control cursor, wrapping into earlier maps;
        // DuringDown passes 0, which lowers the cursor tile itself. With 10-tile maps and the
        // cursor on tile 1, a value of 3 lowers tile 8 of the previous map.
        int setMapIndex = nowMapIndexWhenControl;
        int setTileIndex = nowTileIndexWhenControl;

        //기존맵에서 내려가는 경우를 구분함.
        if (diceValue > nowTileIndexWhenControl)
        {
            if (nowMapIndexWhenControl != 0)
            {
                while (diceValue > setTileIndex)
                {
                    diceValue -= setTileIndex;
                    setTileIndex = mapList[setMapIndex].tileNum;
                    setMapIndex--;
                }
                mapList[setMapIndex].DownTile(setTileIndex - diceValue, 1.0f);
            }
            else if (nowMapIndexWhenControl == 0)
            {
                // On map 0 a count past tile 0 clamps to tile 0.
                mapList[setMapIndex].DownTile(0, 1.0f);
            }

        }
        else
        {
            mapList[setMapIndex].DownTile(nowTileIndexWhenControl - diceValue, 1.0f);
        }
    }

    //튀어나오는 타일을 다시 펼치기 위해
    //diceValue: 펼칠 타일만큼
    public void ToComingUnexpressTile(int diceValue)
    {
        // Lowers the tile diceValue steps ahead of the control cursor, wrapping into later maps.
        // With a 10-tile map and the cursor on tile 9, a value of 1 reaches tile 0 of the next
        // map.
        int setMapIndex = nowMapIndexWhenControl;
        int setTileIndex = nowTileIndexWhenControl;

        if (diceValue >= mapList[setMapIndex].tileNum - nowTileIndexWhenControl)
        {
            while (diceValue >= mapList[setMapIndex].tileNum - setTileIndex)
            {
                diceValue -= (mapList[setMapIndex].tileNum - setTileIndex);
                setTileIndex = 0;
                setMapIndex++;
            }
            mapList[setMapIndex].UnexpressTile(setTileIndex + diceValue, animationSpeed);
        }
        else
        {
            mapList[setMapIndex].UnexpressTile((setTileIndex + diceValue), animationSpeed);
        }

    }
    //타일을 앞으로
    public void ExpressTile(bool isGoing, int diceValue)
    {
        // Raises one tile relative to the player: diceValue ahead when going, behind when coming.
        // The count wraps across map boundaries, and backward counts clamp to tile 0 on map 0. It
        // then resets the camera view state.
        if (isGoing)
        {
            if (diceValue >= (nowMap.tileNum - nowTileIndex))
            {
                int setMapIndex = nowMapIndex;
                int setTileIndex = nowTileIndex;
                while (diceValue >= mapList[setMapIndex].tileNum - setTileIndex)
                {
                    diceValue -= (nowMap.tileNum - setTileIndex);
                    setTileIndex = 0;
                    setMapIndex++;
                }
                mapList[setMapIndex].ExpressTile(setTileIndex + diceValue, animationSpeed);
            }
            else
            {
                nowMap.ExpressTile(nowTileIndex + diceValue, animationSpeed);
            }
        }
        else if (!isGoing)
        {
            // Backward example with 10-tile maps: player on tile 2 of map 1 with diceValue 4
            // raises tile 8 of map 0, after 1, 0 and 9.
            if (diceValue > nowTileIndex)
            {
                if (nowMapIndex != 0)
                {
                    int setMapIndex = nowMapIndex;
                    int setTileIndex = nowTileIndex;

                    while (diceValue > setTileIndex)
                    {
                        diceValue -= setTileIndex;
                        setTileIndex = mapList[setMapIndex - 1].tileNum;
                        setMapIndex--;
                    }
                    mapList[setMapIndex].ExpressTile(setTileIndex - diceValue, 1f);
                    Debug.Log("타일테스트1" + setTileIndex + " " + diceValue);
                }
                else if (nowMapIndex == 0)
                {
                    nowMap.ExpressTile(0, 1f);
                    Debug.Log("타일테스트2");
                }
            }
            else
            {
                nowMap.ExpressTile(nowTileIndex - diceValue, 1f);
                Debug.Log("타일테스트3" + nowTileIndex + " " + diceValue);
            }

        }

        BeforeDragViewState(false);
    }
    //타일 되돌리기
    public void UnexpressTile(bool isGoing, int diceValue)
    {
        // Mirror of ExpressTile that lowers the target tile instead. Going lowers through
        // UnexpressTileGoing at three times the beat, so tiles ahead drop faster than the player
        // hops.
        if (isGoing)
        {
            if (diceValue >= (nowMap.tileNum - nowTileIndex))
            {
                int setMapIndex = nowMapIndex;
                int setTileIndex = nowTileIndex;
                while (diceValue >= mapList[setMapIndex].tileNum - setTileIndex)
                {
                    diceValue -= (nowMap.tileNum - setTileIndex);
                    setTileIndex = 0;
                    setMapIndex++;
                }
                mapList[setMapIndex].UnexpressTileGoing(setTileIndex + diceValue, animationSpeed * 3);
            }
            else
            {
                nowMap.UnexpressTileGoing(nowTileIndex + diceValue, animationSpeed * 3);
            }
        }
        else if (!isGoing)
        {
            if (diceValue > nowTileIndex)
            {
                if (nowMapIndex != 0)
                {
                    int setMapIndex = nowMapIndex;
                    int setTileIndex = nowTileIndex;

                    while (diceValue > setTileIndex)
                    {
                        diceValue -= setTileIndex;
                        setTileIndex = mapList[setMapIndex].tileNum;
                        setMapIndex--;
                    }
                    mapList[setMapIndex].UnexpressTile(setTileIndex - diceValue, animationSpeed);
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

    //각종 시점 처리 관리
    public void BeforeDragViewState(bool isPause)
    {
        // Passes the flag through to the camera unchanged.
        if (isPause)
        {
            mainCamera.BeforeDragViewState(true);
        }
        else
        {
            mainCamera.BeforeDragViewState(false);
        }
    }

    /// <summary>
    /// From an empty gauge the fifth STAGE hit reaches 5 and starts fever. Fever enlarges the
    /// scarecrow to 0.8, the scale Update restores to 0.4 when it ends, and resets the beat to 1.3.
    /// </summary>
    public void PlusLevelCount()
    {
        waterCount += 1;
        if (waterCount >= 4.5f)
        {
            SM.Fever.Play();
            
            scarecrow.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
            isFeverPrime = true;
            nowGameState = GAMESTATE.FEVER;
            animationSpeed = 1.3f;
            UM.SpeedBarShake();
            UM.FeverShakeStart();
        }
    }

    /// <summary>
    /// -1 means nothing new was gained; any other type is recorded one-based in DataManager and
    /// announced by the UI.
    /// </summary>
    public void DecideTree(int treeType)
    {
        if (treeType != -1)
        {
            DataManager.getInstance.UpdateTreeBook(treeType + 1);
            UM.NewTreeGain(treeType);
        }
    }
    /// <summary>
    /// Resumes the outward run in fever with a full gauge of 5.0 and the beat reset to 1.3;
    /// clearing isADActive lets a later AskAD fire, which then turns the run homeward because the
    /// ad was already seen.
    /// </summary>
    public void AfterAD()
    {
        waterCount = 5.0f;
        nowGameState = GAMESTATE.FEVER;

        isMove = true;
        isTravel = true;
        scarecrowAnimator.SetBool("JumpForward", true);
        isADActive = false;
        animationSpeed = 1.3f;
    }
}
