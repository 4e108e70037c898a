/*
 * Runs one stage of a bike game in Unity. Start places the chosen bike prefab and schedules the
 * opening animation. Four seconds later it builds the Bike simulation and turns each pair of
 * neighbouring road points into a Board segment, but play waits until the game panel's onStart
 * sets gaming. FixedUpdate reads touch and tilt input, steps the physics in RunPhysics, and copies
 * the simulated positions and angles onto the bike's transforms. It also records a sample of them
 * and advances the stored record players. RunPhysics ends a run through Bike_OnDrop on fatal hits
 * or falls, while the bike's onFinish callback reaches Bike_OnFinish, which grades the time in
 * stars.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour
{
    public OpeningAni openingAni;
    public BikeController bikeCtrl;
    protected Bike bike;

    /// <summary>
    /// A smoothed 0 to 1 contact level, eased toward 1 while either wheel touched a board during
    /// the last RunPhysics call and toward 0 otherwise.
    /// </summary>
    public float bikeTouchingGround = 1;
    public Vector2D gravityToUse = new Vector2D(0, -8);
    public List<Board> boards = new List<Board>();

    public Transform startPoint;
    public Transform endPoint;
    public Transform cameraTFM;
    public Transform flagTFM;
    public Item itemtfm;


    public float timer = 0;
    public bool gaming = false;
    public bool backWheelTouchingGround = false;
    public bool frontWheelTouchingGround = false;
    public float timeOfBikeCrash;
    public float runningTime = 0.0f;

    /// <summary>
    /// Upper bound on one physics substep. For example, a 0.02 s fixed step is split into 7
    /// substeps of about 0.00286 s.
    /// </summary>
    private static float PHYSICS_ITERATION_MAX_DT = 0.003f;
    /// <summary>
    /// Rate of the bikeTouchingGround low-pass filter, multiplied by the substep length.
    /// </summary>
    private static float TOUCHING_GROUND_FILTER_K = 3;

    private GameObject look;
    private float angleSpeed = 0;

    /// <summary>
    /// Number of fatal hits the bike can absorb. Start sets it from the bike's Hard value, and
    /// RunPhysics lowers it per accumulated second of fatal contact.
    /// </summary>
    private int collisionNum;
    private float colliderTime;

    /// <summary>
    /// Set to 1 after braking or idling and cleared while accelerating; only Update touches it.
    /// </summary>
    private int soundPlay = 1;

    /// <summary>
    /// Samples of this run, appended by WriteRecord. SaveRecord only stamps the bike id and total
    /// time.
    /// </summary>
    private StageRecord curRecord = new StageRecord();
    /// <summary>
    /// Players for stored records of this stage, filled by LoadRecords and advanced each fixed step
    /// with the current timer.
    /// </summary>
    private List<RecordPlayer> playerList = new List<RecordPlayer>();

    // Use this for initialization
    void Start()
    {
        look = GameObject.Find("UI/GamePanel/Content/look");

        // A missing flag is looked up under this object, and the flag then doubles as the end
        // point that bounds the camera.
        if (flagTFM == null)
        {
            flagTFM = transform.Find("Road/Flag");
        }
        if (endPoint == null)
        {
            endPoint = flagTFM;
        }
        flagTFM.GetComponent<Collider2D>().isTrigger = true;

        StoreRow storeRow = TableManager.StoreTable.GetRow(Game.userData.bikeId);

        // Hard values outside these three cases leave collisionNum at 0, the same as the first
        // case.
        switch (storeRow.Hard)
        {
            case "普通":
                collisionNum = 0;
                break;
            case "加强":
                collisionNum = 1;
                break;
            case "超强":
                collisionNum = 3;
                break;
        }

        GameObject bikeObj = Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", storeRow.Prefab)));
        bikeObj.transform.SetParent(startPoint);

        // A per-bike vertical offset above the start point; ids without a case sit at zero height.
        switch (Game.userData.bikeId)
        {
            case 1:
                bikeObj.transform.localPosition = new Vector3(0f, 0.04f, -0.1f);
                break;
            case 2:
                bikeObj.transform.localPosition = new Vector3(0f, 0.08f, -0.1f);
                break;
            case 3:
                bikeObj.transform.localPosition = new Vector3(0f, 0.05f, -0.1f);
                break;
            case 4:
                bikeObj.transform.localPosition = new Vector3(0f, 0.02f, -0.1f);
                break;
            case 5:
                bikeObj.transform.localPosition = new Vector3(0f, 0.02f, -0.1f);
                break;
            case 6:
                bikeObj.transform.localPosition = new Vector3(0f, 0.04f, -0.1f);
                break;
            case 7:
                bikeObj.transform.localPosition = new Vector3(0f, 0.04f, -0.1f);
                break;
            case 8:
                bikeObj.transform.localPosition = new Vector3(0f, 0.07f, -0.1f);
                break;
            case 9:
                bikeObj.transform.localPosition = new Vector3(0f, 0.06f, -0.1f);
                break;
            default:
                bikeObj.transform.localPosition = new Vector3(0f, 0f, -0.1f);
                break;
        }
        bikeObj.transform.localScale = Vector3.one;
        bikeObj.transform.localRotation = Quaternion.identity;
        bikeCtrl = bikeObj.GetComponent<BikeController>();
        bikeCtrl.onFinish = Bike_OnFinish;

        Camera cam = Camera.main;
        cameraTFM = cam.transform;

        // The opening animation is a 2 s tween, so it has ended by the time the simulation is
        // built at four seconds.
        DOVirtual.DelayedCall(2, () =>
        {
            openingAni.Play();
        });

        DOVirtual.DelayedCall(4, () =>
        {
            UI.gamePanel.Init();
            UI.gamePanel.ShowContent();
            Vector3 offsetToUse = bikeCtrl.GetComponent<CircleCollider2D>().offset;
            // bike stays null until this callback runs, which makes Update and FixedUpdate skip
            // all physics during the intro.
            bike = new Bike(bikeCtrl.maxPower,
                       bikeCtrl.maxAcceleration,
                       bikeCtrl.maxBreaking,
                       bikeCtrl.c,
                       startPoint.position,
                       offsetToUse,
                       bikeCtrl.frontWheelTFM.localPosition,
                       bikeCtrl.backWheelTFM.localPosition);

            // Each Road's children are ordered points, so n children give n-1 boards; for example,
            // 5 points give 4 segments. Names restart at 0 for each road.
            boards = new List<Board>();
            Road[] roads = GetComponentsInChildren<Road>();
            for (int i = 0, k = roads.Length; i < k; i++)
            {
                Road road = roads[i];
                for (int j = 0, num = road.RoadTFM.childCount - 1; j < num; j++)
                {
                    Vector3 p1 = road.RoadTFM.GetChild(j).position;
                    Vector3 p2 = road.RoadTFM.GetChild(j + 1).position;
                    Board item = new Board(p1, p2);
                    item.name = j.ToString();
                    boards.Add(item);
                }
            }
            bikeCtrl.PlayAudio();
        });

        UI.gamePanel.HideContent();
        UI.gamePanel.game = this;
        // This start action is the only place gaming becomes true.
        UI.gamePanel.onStart = () =>
        {
            gaming = true;
        };

        LoadRecords();

        // Stage 1 shows the guide half a second before the simulation exists.
        if (Game.userData.stageId == 1)
            DOVirtual.DelayedCall(3.5f, () =>
            {
                UI.guidePanel.Show();
            });

    }

    void Bike_OnDrop()
    {
        // Clearing gaming makes the drop and finish handlers act once per run, whichever fires
        // first.
        if (gaming == false)
        {
            return;
        }
        gaming = false;
        UI.gamePanel.Hide();
        // Blur and the fail panel wait one second, so the crash stays visible first.
        DOVirtual.DelayedCall(1, () =>
        {
            BlurOptimized blurOptimized = Camera.main.gameObject.AddComponent<BlurOptimized>();
            blurOptimized.blurShader = Shader.Find("MobileBlur");


            UI.failPanel.Show();
        });

    }

    void Bike_OnFinish()
    {
        if (gaming == false)
        {
            return;
        }
        gaming = false;
        // Once gaming is false, FixedUpdate stops stepping unless the bike is crashed, so an idled
        // bike is left where it is.
        if (bike.State != BikeState.IDLE)
        {
            bike.SetState(BikeState.IDLE);
            timeOfBikeCrash = runningTime;
        }
        BlurOptimized blurOptimized = Camera.main.gameObject.AddComponent<BlurOptimized>();
        blurOptimized.blurShader = Resources.Load<Shader>("MobileBlur");

        int star = 0;
        int stageId = Game.userData.stageId;
        StageRow stageRow = TableManager.StageTable.GetRow(stageId);

        // Lower times earn more stars, so the thresholds should satisfy Star3 <= Star2 <= Star1.
        // For example, with Star3 30, Star2 40 and Star1 50, a time of 35 gives 2 stars and 55
        // gives none.
        if (timer <= stageRow.Star3)
        {
            star = 3;
        }
        else if (timer <= stageRow.Star2)
        {
            star = 2;
        }
        else if (timer <= stageRow.Star1)
        {
            star = 1;
        }

        if (star > 0)
        {
            UI.gamePanel.Hide();
            // Only an improvement is stored, so a slower replay never lowers the saved stars.
            if (star > Game.userData.StageStar(stageId))
            {
                Game.UpdateStage(stageId, star);
            }
            UI.winPanel.Show(star, timer, stageRow.Star1, stageRow.Star2, stageRow.Star3);
            Rank rank = new Rank();
            rank.InitItem(10, timer);
        }
        else
        {
            UI.gamePanel.Hide();
            UI.failPanel.Show();
            if (timer > stageRow.Star3)
            {
                UI.failPanel.ShowOverTime();
                // The message shows Star1, the slowest time that still earns a star, next to the
                // player's own time.
                UI.failPanel.overTimeText.text = "过关需要到达：" + stageRow.Star1.ToString("0.00");
                UI.failPanel.tiptext.text = "您的时间是：" + timer.ToString("0.00");
            }
        }
    }

    public void SaveRecord()
    {
        curRecord.bikeId = Game.userData.bikeId;
        curRecord.total = timer;
    }

    public bool IsSpeedUp
    {
        get;
        set;
    }
    public bool IsSpeedDown
    {
        get;
        set;
    }
    public bool IsTurnLeft
    {
        get;
        set;
    }
    public bool IsTurnRight
    {
        get;
        set;
    }

    // Update is called once per frame
    void Update()
    {
        if (bikeCtrl != null)
        {
            // The camera follows the bike body, clamped to x from -1 to five units past the end
            // point and y from 0 to 100, at z -10.
            Vector3 pos = bikeCtrl.bodyTFM.position;
            pos.x = pos.x < -1 ? -1 : pos.x;
            pos.x = pos.x > endPoint.position.x + 5 ? endPoint.position.x + 5 : pos.x;
            pos.y = Mathf.Clamp(pos.y, 0, 100);
            pos.z = -10;
            cameraTFM.position = pos;
        }

        if (this.bike != null && bikeCtrl != null)
        {
            // While a pause, win or fail panel is open, the sound handling below is skipped, but
            // the camera above still follows.
            if (UI.pausePanel.isActiveAndEnabled)
            {
                return;
            }
            if (UI.winPanel.isActiveAndEnabled)
            {
                return;
            }
            if (UI.failPanel.isActiveAndEnabled)
            {
                return;
            }
            // Braking and idling re-arm soundPlay, and idling also stops the accelerate and brake
            // sounds.
            if (this.bike.State == BikeState.ACCELERATING)
            {
                if (soundPlay == 1)
                {
                    soundPlay = 0;
                }
            }
            else if (this.bike.State == BikeState.BRAKING)
            {
                soundPlay = 1;
            }
            else if (this.bike.State == BikeState.IDLE)
            {
                AudioManager.StopSound("accelerate");
                AudioManager.StopSound("brake");
                soundPlay = 1;
            }
        }
    }

    void FixedUpdate()
    {
        if (bikeCtrl == null || bike == null)
        {
            return;
        }

        // A crashed bike keeps simulating after gaming ends, so it can keep falling; otherwise
        // nothing runs before start or after finish.
        if (bike.State != BikeState.CRASHED && gaming == false)
        {
            return;
        }

        // The first active step writes a sample at time 0 before the timer advances.
        if (timer == 0f)
            WriteRecord();

        timer += Time.fixedDeltaTime;
        UI.gamePanel.SetTimer(timer);

        this.angleSpeed = 0;
        if (this.bike.State != BikeState.CRASHED)
        {
            // Touch y counts from the bottom, so touches in the top 20% of the screen are ignored
            // and keep the previous state. Below that, the right half accelerates and the left
            // half brakes. With no touch, the bike idles.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).position.y < Screen.height * 0.8f)
                {
                    if (Input.GetTouch(0).position.x > Screen.width * 0.5f)
                    {
                        this.bike.SetState(BikeState.ACCELERATING);
                    }
                    else
                    {
                        this.bike.SetState(BikeState.BRAKING);
                    }
                }
            }
            else
            {
                this.bike.SetState(BikeState.IDLE);
            }

            // Device Accelerometer!
            angleSpeed = Input.acceleration.x * -5;
        }

        this.RunPhysics(Time.fixedDeltaTime);

        // Wheel animation runs only above 0.1 units per second of bike speed.
        if (this.bike.GetVelocity().Magnitude() > 0.1f)
        {
            bikeCtrl.AniResume();
        }
        else
        {
            bikeCtrl.AniPause();
        }

        // The simulated chassis and wheel poses are copied onto the transforms, which WriteRecord
        // then samples.
        Vector3 bodyPosition = this.bike.bodyChassis.position;
        this.bikeCtrl.bodyTFM.position = bodyPosition;
        this.bikeCtrl.bodyTFM.eulerAngles = new Vector3(0, 0, this.bike.GetAngleDegrees());

        Vector3 wFrontPosition = this.bike.bodyWheelFront.position;
        this.bikeCtrl.frontWheelTFM.position = wFrontPosition;
        this.bikeCtrl.frontWheelTFM.eulerAngles = new Vector3(0, 0, this.bike.bodyWheelFront.rotationAngle);
        Vector3 wBackPosition = this.bike.bodyWheelBack.position;
        this.bikeCtrl.backWheelTFM.position = wBackPosition;
        this.bikeCtrl.backWheelTFM.eulerAngles = new Vector3(0, 0, this.bike.bodyWheelBack.rotationAngle);

        // Sampling and playback both use the advanced timer, so recorded and replayed times share
        // one base.
        WriteRecord();
        PlayRecord();
    }

    public void LoadRecords()
    {
        // Tries nine resources, the stage id followed by each digit 1 to 9; for example, stage 4
        // gives Record/41 through Record/49. Missing or invalid ones are skipped.
        string colorNames = "123456789";

        foreach (char color in colorNames)
        {
            TextAsset ta = Resources.Load<TextAsset>(string.Format("Record/{0}{1}", Game.userData.stageId, color));
            if (ta != null)
            {
                RecordPlayer player = new RecordPlayer();
                player.Init(ta.text, startPoint);
                if (player.IsValid)
                {
                    playerList.Add(player);
                }
            }
        }


    }

    private void WriteRecord()
    {
        // Each sample holds the position and z angle of the body, front wheel and back wheel at
        // the current timer.
        BikeSample sample = new BikeSample();
        sample.x = bikeCtrl.bodyTFM.position.x;
        sample.y = bikeCtrl.bodyTFM.position.y;
        sample.z = bikeCtrl.bodyTFM.eulerAngles.z;
        sample.x1 = bikeCtrl.frontWheelTFM.position.x;
        sample.y1 = bikeCtrl.frontWheelTFM.position.y;
        sample.z1 = bikeCtrl.frontWheelTFM.eulerAngles.z;
        sample.x2 = bikeCtrl.backWheelTFM.position.x;
        sample.y2 = bikeCtrl.backWheelTFM.position.y;
        sample.z2 = bikeCtrl.backWheelTFM.eulerAngles.z;
        sample.t = timer;
        curRecord.AddSample(sample);
    }

    public void PlayRecord()
    {
        for (int i = 0, num = playerList.Count; i < num; i++)
        {
            playerList[i].Play(timer, bikeCtrl.bodyTFM);
        }
    }

    private void RunPhysics(float timeSinceLastFrame)
    {
        int i;
        float touchingGroundTarget = 0;
        // The +1 guarantees at least one substep and keeps each one below
        // PHYSICS_ITERATION_MAX_DT.
        int totalPhysicsIterations = (int)(timeSinceLastFrame / PHYSICS_ITERATION_MAX_DT) + 1;
        float dt = timeSinceLastFrame / totalPhysicsIterations;
        // Contact flags reset once per call and turn true if any substep touched, so they describe
        // the whole fixed step.
        this.backWheelTouchingGround = false;
        this.frontWheelTouchingGround = false;
        for (int iteration = 0; iteration < totalPhysicsIterations; iteration++)
        {
            // In each substep, gravity and springs act before board contacts. Then the bodies move
            // and, unless crashed, the tilt rotation is applied with front-wheel contact passed
            // in.
            this.bike.ApplyGravity(this.gravityToUse, dt);
            this.bike.IterateSprings(dt);

            for (i = 0; i < this.boards.Count; i++)
            {
                Board board = this.boards[i];
                if (this.bike.CheckAnyCollisionPossible(board) == true)
                {
                    float backWheelTouchingGroundK = this.bike.CollideBackWheelToBoard(board, dt);
                    if (backWheelTouchingGroundK > 0)
                    {
                        this.backWheelTouchingGround = true;
                    }
                    float frontWheelTouchingGroundK = this.bike.CollideFrontWheelToBoard(board, dt);
                    if (frontWheelTouchingGroundK > 0)
                    {
                        this.frontWheelTouchingGround = true;
                    }

                    this.bike.CollideChassisToBoard(board, dt);
                }
            }

            this.bike.Update(dt);
            if (this.bike.HasCrashed() == false)
            {
                this.bike.Rotate(this.angleSpeed, dt, this.frontWheelTouchingGround);
            }
        }

        // Fatal checks run once, after all substeps, and stop at the first board that reports one.
        for (i = 0; i < this.boards.Count; i++)
        {
            Board board = this.boards[i];
            if (this.bike.CheckFatalCollision(board) == true)
            {
                // Inside FixedUpdate, Time.deltaTime equals the fixed step. colliderTime therefore
                // adds about 0.02 s per fixed step with a fatal hit and never resets otherwise,
                // and each full second spends one collisionNum.
                if (collisionNum <= 0)
                {
                    if (this.bike.State != BikeState.CRASHED)
                    {
                        this.bike.SetState(BikeState.CRASHED);
                        timeOfBikeCrash = runningTime;
                        bikeCtrl.Crash();
                        Bike_OnDrop();
                    }
                }
                colliderTime += Time.deltaTime;
                if (colliderTime >= 1)
                {
                    collisionNum--;
                    colliderTime = 0;
                }
                break;
            }
        }

        // Falling below y -5 left of the start point calls Game.LoadStage(0) and reshows the game
        // panel; past the start point, the fall counts as a crash.
        if (this.bike.GetChassisPosition().y < -5f)
        {
            if (this.bike.GetChassisPosition().x < startPoint.position.x)
            {
                UI.HideAllPanel();
                Game.LoadStage(0);
                UI.gamePanel.Show();
            }
            else
            {
                if (this.bike.State != BikeState.CRASHED)
                {
                    this.bike.SetState(BikeState.CRASHED);
                    timeOfBikeCrash = runningTime;
                    bikeCtrl.Crash();
                    Bike_OnDrop();
                }
            }
        }


        if (frontWheelTouchingGround || backWheelTouchingGround)
        {
            touchingGroundTarget = 1;
        }
        // Uses the last substep's dt. For example, with value 0, target 1, K 3 and dt 0.00286, it
        // rises by about 0.0086 per fixed step.
        this.bikeTouchingGround += (touchingGroundTarget - this.bikeTouchingGround) * TOUCHING_GROUND_FILTER_K * dt;
    }


}
