/*
 * Holds per-level state as a scene-wide singleton: lists of live coins, player bullets, missiles,
 * enemies and enemy bullets kept through paired Add/Remove methods, score counters, and bounding
 * boxes around the player's and enemies' attack markers. Start computes those boxes and spawns
 * MaxSceneID copies of the level's background prefab. Update lowers Time.timeScale as enemy
 * bullets pile up, and while the player moves it recomputes the boxes and pans the camera. Helpers
 * spawn floating 3D text and hit effects that thin out as more are made. GameOver sets a flag that
 * other components poll and returns to the menu after ten seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMainData : MonoBehaviour {
    public bool Try_Key;
    //关卡主数据
    //背景数据
    public int MaxSceneID = 2;
    public int SceneID;
    public float SceneMoveSpeed = 1;
    public List<GameObject> SceneGroup = new List<GameObject>();
        //循环管理层
    public float SceneHight;
    //环境参数集合
    public float GameNowTime = 1;
    public int Now_Money;
    public bool GameOver_Key = false;
    public int Now_Kill;
    public int All3DTextNum = 0;
    public int AllFXNum = 0;
    //判断延时的数量
    int LowTimeNumMin = 5;
    int LowTimeNumMax = 35;


    //关卡主数据单例
    private static GameMainData _Instance;
    /// <summary>
    /// Unity's overloaded != treats a destroyed object as null, so once this object is destroyed
    /// the getter returns a real null rather than the stale reference.
    /// </summary>
    public static GameMainData Instance
    {
        get
        {
            if (_Instance != null)
            {
                return _Instance;
            }
            return null;
        }
    } 

    //人物控制相关

    //场景坐标最大最小值
    public Vector3 WorldSize;//游戏的场景边界

    public Vector3 PlanGoPos;
    public Vector2 TouchPos;
    //主角相关
    //野蛮人导弹瞄准目标 
    [System.NonSerialized]
    public int MissileAttackEnemyIDAdd;

    public Transform[] myAttackOBJ;//排除可能空物体偏移的影响 人物攻击箱
    public Transform[] EnemyAttackOBJ;//排除可能空物体偏移的影响 敌人攻击箱

    public Vector3 myAttackMinPos;//游戏的场景边界 人物攻击箱
    public Vector3 myAttackMaxPos;
    public Vector3 EnemyAttackMinPos;//游戏的场景边界 敌人攻击箱
    public Vector3 EnemyAttackMaxPos;

    //攻击类
    public List<SU_GoldCoin> GoldCoinGroup = new List<SU_GoldCoin>();
    public List<Bullet> BulletGroup = new List<Bullet>();
    public List<Missile> MissileGroup = new List<Missile>();

    public bool PlayerPlanMove_Key;//控制开关
    public PlayerPlanMain AllPlan;//人物组件
    public Color FlashColor = new Color(1.0f, 0.0f, 0.0f, 0.5f);//驱动器受击光照颜色
    public bool MyPlanFire_Key;//是否允许射击

    public bool Touch_Key;

    public float CamearLR = 2.0f;//镜头偏移

    //地方类
    public List<Enemy_Register> EnemyGroup = new List<Enemy_Register>();//敌人群组
    public List<Bullet> EnemyBulletGroup = new List<Bullet>();//子弹群组

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the most recently awakened instance wins;
        // unreferenced assets are released at the same time.
        _Instance = this;
        Resources.UnloadUnusedAssets();
    }

    //金币管理
    public void GoldCoinListAdd(SU_GoldCoin aEnemy)
    {
        GoldCoinGroup.Add(aEnemy);
    }

    public void GoldCoinListRemove(SU_GoldCoin aEnemy)
    {
        GoldCoinGroup.Remove(aEnemy);
    }
    //子弹管理
    public void BulletListAdd(Bullet aEnemy)
    {
        BulletGroup.Add(aEnemy);
    }

    public void BulletListRemove(Bullet aEnemy)
    {
        BulletGroup.Remove(aEnemy);
    }
    //导弹管理
    public void MissileListAdd(Missile aEnemy)
    {
        MissileGroup.Add(aEnemy);
    }

    public void MissileListRemove(Missile aEnemy)
    {
        MissileGroup.Remove(aEnemy);
    }
    //方块管理
    public void EnemyListAdd(Enemy_Register aEnemy)
    {
        EnemyGroup.Add(aEnemy);
    }

    public void EnemyListRemove(Enemy_Register aEnemy)
    {
        EnemyGroup.Remove(aEnemy);
    }
    //敌方子弹管理
    public void EnemyBulletListAdd(Bullet aEnemy)
    {
        EnemyBulletGroup.Add(aEnemy);
    }

    public void EnemyBulletListRemove(Bullet aEnemy)
    {
        EnemyBulletGroup.Remove(aEnemy);
    }

    //取得物品坐标和最值
    Vector3 OutV3MaxMin(Transform[] In_V, bool Key_Max)
    {
        // Reads element 0 before the loop, so the array needs at least one entry. Positions
        // (1,5,0) and (3,2,-1) give a max of (3,5,0) and a min of (1,2,-1).
        Vector3 IO_V = In_V[0].position;
        for (int i = 1; i < In_V.Length; i++)
        {
            if (Key_Max)
            {
                IO_V.x = Mathf.Max(IO_V.x, In_V[i].position.x);
                IO_V.y = Mathf.Max(IO_V.y, In_V[i].position.y);
                IO_V.z = Mathf.Max(IO_V.z, In_V[i].position.z);
            }
            else
            {
                IO_V.x = Mathf.Min(IO_V.x, In_V[i].position.x);
                IO_V.y = Mathf.Min(IO_V.y, In_V[i].position.y);
                IO_V.z = Mathf.Min(IO_V.z, In_V[i].position.z);
            }
        }
        return IO_V;
    }

    // Use this for initialization
    void Start()
    {
        All3DTextNum = 0;
        EnemyLevel = 0;

        //排除可能空物体偏移的影响
        myAttackMinPos = OutV3MaxMin(myAttackOBJ, false);//游戏的场景边界
        myAttackMaxPos = OutV3MaxMin(myAttackOBJ, true);
        EnemyAttackMinPos = OutV3MaxMin(EnemyAttackOBJ, false);//游戏的场景边界
        EnemyAttackMaxPos = OutV3MaxMin(EnemyAttackOBJ, true);

        // The prefab path is built from the level number, so SceneID 3 loads Scene/Scene_3.
        Object SceneOBJ = Resources.Load("Scene/Scene_" + SceneID);
        if (SceneOBJ != null)
        {
            for (int i = 0; i < MaxSceneID; i++)
            {
                GameObject myEnemy = Instantiate(SceneOBJ, Vector3.zero, Quaternion.identity) as GameObject;
                SceneMove mySM = myEnemy.GetComponent<SceneMove>();
                // Each copy gets its own index plus the shared model ID, speed and total count;
                // SceneHight ends up holding the Hight of the last copy created.
                mySM.ID = i;
                mySM.ModleID = SceneID;
                mySM.Speed = SceneMoveSpeed;
                mySM.IDNUM = MaxSceneID;
                SceneHight = mySM.Hight;
                SceneGroup.Add(myEnemy);
            }
        }
        else
        {
            Debug.Log("第" + SceneID + "号背景不存在");
        }
        Now_Kill = 0;
        Now_Money = 0;

    }
    // Update is called once per frame
    void Update()
    {
        //通过活跃的敌方子弹自动延时
        if (MyPlanFire_Key && !GameOver_Key)//关键字部分以及游戏结束减速
        {
            if (EnemyBulletGroup.Count >= LowTimeNumMin)
            {
                if (EnemyBulletGroup.Count >= LowTimeNumMax)
                {
                    Time.timeScale = GameNowTime = 1.0f - LowTimeNumMax * 0.02f;//最低环境速度
                }
                else
                {
                    // With 20 enemy bullets, 1 − 20 × 0.02 gives a time scale of 0.6.
                    Time.timeScale = GameNowTime = 1.0f - EnemyBulletGroup.Count * 0.02f;//正常环境递减
                }
            }
            else
            {
                Time.timeScale = GameNowTime = 1.0f;//恢复正常
            }
        }
        else
        {
            Time.timeScale = GameNowTime = 1.0f;//游戏结束减速
        }

        if (PlayerPlanMove_Key)
        {
            // The boxes are recomputed only while PlayerPlanMove_Key is on, because the markers
            // move with the player.
            myAttackMinPos = OutV3MaxMin(myAttackOBJ, false);//游戏的场景边界
            myAttackMaxPos = OutV3MaxMin(myAttackOBJ, true);
            EnemyAttackMinPos = OutV3MaxMin(EnemyAttackOBJ, false);//游戏的场景边界
            EnemyAttackMaxPos = OutV3MaxMin(EnemyAttackOBJ, true);

            //镜头缓慢跟踪（延时小地图）
            float PosXcurrent = (TouchPos.x / Screen.width - 0.5f) * 2;//面对人物正视P点划分 F(-1.0f,1.0f)
            //镜头缓慢跟踪（延时）
            Vector3 NowPos = Camera.main.transform.position;
            // Moving only 0.5 × deltaTime of the gap each frame makes the camera trail the touch;
            // y and z are unchanged.
            Camera.main.transform.position = new Vector3(Mathf.Lerp(NowPos.x, PosXcurrent * CamearLR, 0.5f * Time.deltaTime), NowPos.y, NowPos.z);
        }
    }

    public void GameOver()
    {
        GameOver_Key = true;
        //保存奖励类－－－－存储本地当前系统时间
        SystemSaveMain.mySave.myTime = System.DateTime.UtcNow;
        SystemSaveMain.mySave.myAddMoney = 0;
        Invoke("BackMainMenu", 10.0f);
    }
    void BackMainMenu() {
        SceneManager.LoadScene("MenuMain");
    }
    //建立采用的头顶图标
    public int EnemyLevel;

    //加兵升级提示
    public void RenLevelUp() {
        //创建缓慢上升的图标
        Object myOBj = Resources.Load("FX/LevelUp");
        if (myOBj != null)
        {
            Instantiate(myOBj, AllPlan.gameObject.transform.position, Quaternion.identity);
        }

        //播放提示声音
        Muise_Sound.FX_Sound.Play_Must("LevelUp");

        AllPlan.Blood_Key = false;
        //飞机改成黄色光照，一秒消失
        AllPlan.ShowFlash.BloodRatio = 10.0f;
        AllPlan.ShowFlash.FlashColor = Color.yellow;
        // At 0.95 per frame, the yellow tint needs about 45 frames to fall below 0.1 and snap back
        // to normal.
        AllPlan.ShowFlash.FlashSpeed = 0.95F;
        AllPlan.ShowFlash.FlashGo();

    }

    //自身掉血字符串三维文本
    public void Create3DText_DownBlood(Vector3 Pos, string ShowText)
    {
        // Each preset fixes the colour, size, motion type, speed and duration, then passes them to
        // Create3DText.
        Create3DText(Pos, ShowText, Color.red, 0.08f, Show_3DText.Show3DTextMoveType.Blast, 0.1f, 0.5f);
    }
    //增加血字符串三维文本
    public void Create3DText_AddBlood(Vector3 Pos, string ShowText)
    {
        Create3DText(Pos, ShowText, Color.green, 0.08f, Show_3DText.Show3DTextMoveType.UpMove, 0.1f, 0.5f);
    }

    //增加金币字符串三维文本
    public void Create3DText_AddGold(Vector3 Pos, string ShowText, float TxtSize)
    {
        Create3DText(Pos, ShowText, new Color(1.0f, 0.7f, 0.0f, 1.0f), TxtSize, Show_3DText.Show3DTextMoveType.SceneMove, 0.1f, 0.5f);
    }
    //miss字符串三维文本
    public void Create3DText_MissBoo(Vector3 Pos, string ShowText)
    {
        Create3DText(Pos, ShowText, Color.red, 0.1f, Show_3DText.Show3DTextMoveType.Blast, 0.01f, 2.50f);
    }
    //增加血字符串三维文本
    public void Create3DText_myAddBlood(Vector3 Pos, string ShowText)
    {
        Create3DText(Pos, ShowText, Color.green, 0.12F, Show_3DText.Show3DTextMoveType.UpMove, 0.1f, 0.5f);
    }
    public void Create3DText(Vector3 Pos, string ShowText, Color ShowColor, float TxtSize, Show_3DText.Show3DTextMoveType MoveType, float MoveSpeed, float ShowTime)
    {
        // The int division and int Random.Range thin out spawns as the count grows. Range(0,0)
        // returns 0, so the first 20 texts always appear; at count n ≥ 20, only about 1 in n/10
        // appears. With 50 made, the chance is 1 in 5. The count only rises, and it is reset in
        // Start.
        int myKey = Mathf.FloorToInt(Random.Range(0, All3DTextNum / 10));
        if (myKey == 0)
        {
            All3DTextNum++;
            Object mTOBJ = Resources.Load("Show3DText/Text_3D");
            if (mTOBJ != null)
            {
                Show_3DText mTins = (Instantiate(mTOBJ, Pos, Quaternion.identity) as GameObject).GetComponent<Show_3DText>();
                mTins.ShowTime = ShowTime;
                mTins.ShowTxt = ShowText;
                mTins.myColor = ShowColor;
                mTins.txtSize = TxtSize;
                mTins.MoveType = MoveType;
                mTins.MoveSpeed = MoveSpeed;
            }
        }
    }

    //子弹挨打
    public void CreateFX_Boo(GameObject myOBJ, GameObject tagOBJ, int BulID)
    {
        // Uses the same thinning as Create3DText, driven by AllFXNum.
        int myKey = Mathf.FloorToInt(Random.Range(0, AllFXNum / 10));
        if (myKey == 0)
        {
            AllFXNum++;
            if (BulID == 110 || BulID == 101 || BulID == 100)//天雷闪光 乾坤奇门 雷神之眼
            {
                // The int Range gives 0, 1 or 2, so bullet 101 might play Attack_T101_2;
                // Play_Alone skips it if that clip is already active.
                int Rand_ID = Mathf.FloorToInt(Random.Range(0, 3));
                Muise_Sound.FX_Sound.Play_Alone("Attack_T" + BulID + "_" + Rand_ID);
                Object myFX = Resources.Load("FX/Light_Amin");
                if (myFX != null)
                {
                    // The lightning effect appears at myOBJ's position, while the spark below
                    // appears at tagOBJ's position; both take tagOBJ's rotation.
                    Instantiate(myFX, myOBJ.transform.position, tagOBJ.transform.rotation);
                }
                else
                {
                    Debug.Log("无Light_Amin电火花特效");
                }
            }
            else
            {
                Object myFX = Resources.Load("FX/Boo_FireArrowspark");
                if (myFX != null)
                {
                    Instantiate(myFX, tagOBJ.transform.position, tagOBJ.transform.rotation);
                }
                else
                {
                    Debug.Log("无Boo_FireArrowspark子弹挨打特效");
                }
            }
        }
    }
}
