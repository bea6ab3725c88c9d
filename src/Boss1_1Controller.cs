/*
 * Drives the first boss. Each enable resets its combat state, starts the boss fight, registers
 * pause and resume handlers and may recolour the model. Each unpaused fixed step runs firing, then
 * movement. The boss flies in along -z until z drops below 3, then shows its life bar and enters
 * Fight, where it fires three guns in turn and drifts inside a small box. At zero life it shakes
 * for three seconds, then returns to the pool and scatters sixty diamonds and a red envelope.
 */
using System.Collections.Generic;
using DG.Tweening;
using QFramework;
using UnityEngine;

public class Boss1_1Controller : EnemyController
{
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    public string bossName = "波音747";
    
    private Transform modelContainer;
    float generateTime;

    public List<EnemyFireGunController> fireGunList;

    /// <summary>
    /// Length of one firing cycle in fixed steps. The counter runs from 0 to 450 inclusive, so one
    /// cycle is 451 steps.
    /// </summary>
    private int totalFireCircleFrameCount = 450; 

    /// <summary>
    /// Looks up the tilting container and the Boss1 model once. OBJRender is created here because
    /// OnEnable calls ChangeColor, whose SetPlaneColor fills this list.
    /// </summary>
    void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        
        PlaneOBJ = transform.GetChildByName("Boss1").gameObject;

        OBJRender = new List<Material>();
    }

    /// <summary>
    /// Resets everything a pooled reuse could carry over, so each activation starts a fresh Enter
    /// phase at full life with an untilted model.
    /// </summary>
    void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        generateTime = Time.time;
        state = EnemyState.Enter;
        
        StageManager.Instance.StartBossFight();
        
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;

        this.RegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.RegisterLogicMsg(QMsgType.GameResume, OnResume);

        if (DataManager.Instance.currentUnLockStageIndex == 1)
        {
            var data = new Dictionary<string, object>()
            {
                { "start_stage_1_boss", 1 },
            };
            BIManager.Instance.Track(BIEventName.start_stage_1_boss.ToString(),data);
        }

        ChangeColor();
    }

    public override void OnPause(params object[] paramList)
    {
        
    }

    public override void OnResume(params object[] paramList)
    {
       
    }

    /// <summary>
    /// Maps a z angle above 180 into the negative range, e.g. 350 becomes -10; x and y come back
    /// unchanged.
    /// </summary>
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if(angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }
    
    /// <summary>
    /// Speeds below are units per physics step. Nothing here runs while paused or after death; the
    /// death sequence uses tweens and Invoke instead.
    /// </summary>
    void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        
        if (isDead)
        {
            return;
        }
        ActionCircle();
    }

    void ActionCircle()
    {
        // Firing runs before movement, so no gun starts on the step the boss switches to Fight.
        // Gun 0 starts on the next step.
        FireHandler();
        MoveHandler();
    }

    /// <summary>
    /// Position inside the current firing cycle. It is not reset in OnEnable, so a reused boss
    /// resumes the cycle where it stopped.
    /// </summary>
    private int fireCircleFrameCount = 0;

    void FireHandler()
    {
        if (state != EnemyState.Fight)
        {
            return;
        }

        // Starts guns 0, 1 and 2 at steps 0, 150 and 300, so the list must hold at least three
        // guns.
        if (fireCircleFrameCount == 0)
        {
            fireGunList[0].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
            fireGunList[1].StartFire();
        }
        else if (fireCircleFrameCount == 300)
        {
            fireGunList[2].StartFire();
        }
        
        fireCircleFrameCount++;
        // Wraps only after passing 450, e.g. 450 becomes 451 and resets to 0, so the next step
        // restarts gun 0.
        if (fireCircleFrameCount > totalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }
    
    void MoveHandler()
    {
        if (state == EnemyState.Enter)
        {
            // The life bar appears and damage starts counting once the boss is below z = 3. This
            // check comes first, so the switching step already uses fight movement.
            if (transform.position.z < 3)
            {
                FightInfoPanelController.Instance.ShowBossLife();
                FightInfoPanelController.Instance.RefreshBossLife(bossName,life,lifeMax);
                state = EnemyState.Fight;
            }
        }

        if (state == EnemyState.Enter)
        {
            transform.Translate(Vector3.back * 0.1f, Space.World);
        }
        else if (state == EnemyState.Fight)
        {
            int h = 0;
            int v = 0;
            // Sweeps x between about -0.5 and 0.5 at 0.005 per step. The direction flips after a
            // bound is passed, so x can overshoot by one step. Any other direction value leaves h
            // at 0 and adds no sideways motion.
            if (horizonDirection == MoveDirection.Left)
            {
                transform.Translate(Vector3.left * 0.005f, Space.World);
                h = -20;
                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                h = 20;
                transform.Translate(Vector3.right * 0.005f, Space.World);
                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            // Bobs z between about 2.8 and 3.2 at 0.002 per step, with v setting a ±10° pitch
            // target.
            if (verticalDirection == MoveDirection.Up)
            {
                v = 10;
                transform.Translate(Vector3.forward * 0.002f, Space.World);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                v = -10;
                transform.Translate(Vector3.back * 0.002f, Space.World);
                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }
            
            // Eases 10% of the way toward pitch v and roll h each step, e.g. moving right and up
            // aims at (10, 0, 20), so the model banks smoothly instead of snapping.
            modelContainer.localRotation = Quaternion.Lerp(modelContainer.localRotation, Quaternion.Euler(new Vector3(v, 0, h)), 0.1f);
        }
    }

    public override void OnDemage(int demage)
    {
        // Damage during Enter is ignored. After death the state stays Fight, so later hits clamp
        // life to 0 again and stop at OnDead's isDead check.
        if (state != EnemyState.Fight)
        {
            return;
        }
        
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
        
        FightInfoPanelController.Instance.RefreshBossLife(bossName,life,lifeMax);
    }

    public override void OnDead()
    {
        // Stops one kill from being counted twice when several hits land after life reaches 0.
        if (isDead)
        {
            return;
        }
        
        FightPlayerInfoManager.Instance.killEnemyCount++;
        
        isDead = true;
        StageManager.Instance.OnBossDead();

        // Both shakes last 3 seconds, matching the Invoke delay below.
        modelContainer.DOShakePosition(3f, new Vector3(0.3f, 0.3f, 0.3f), 10, 90, false, true);
        modelContainer.DOShakeRotation(3f, new Vector3(10, 10, 10), 10, 90, true);

        Invoke("ReturnGameObject3SecondsLater", 3f);
        
        GameObject item = PoolManager.Instance.GetObject(explosionDir);
        item.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        item.transform.position = this.transform.position;
        item.transform.rotation = Quaternion.identity;
    }
    
    void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();
        this.CancelInvoke();
        FightInfoPanelController.Instance.HideBossLife();
        
        // Three rings of 20 diamonds at radii 1.5, 1 and 0.5, spaced 18° apart so each ring covers
        // 360°. For example, i = 5 gives 90°, a target of (0, 0, r) from the boss. Each diamond
        // gets a random variant suffix _0, _1 or _2.
        for (int i = 0; i < 20; i++)
        {
            int randomType = Random.Range(0, 3); //0,1,2
            string name = diamondDir + "_" + randomType;
            GameObject item = PoolManager.Instance.GetObject(name);
            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = this.transform.position;
            
            int rndAngle = Random.Range(0, 360);
            float rndRadius = 1.5f;
            Vector3 targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (i * 18)), 0, Mathf.Sin(Mathf.Deg2Rad * (i * 18))) * rndRadius;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);
            item.transform.rotation = Quaternion.identity;
        }
        
        for (int i = 0; i < 20; i++)
        {
            int randomType = Random.Range(0, 3); //0,1,2
            string name = diamondDir + "_" + randomType;
            GameObject item = PoolManager.Instance.GetObject(name);
            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = this.transform.position;
            
            int rndAngle = Random.Range(0, 360);
            float rndRadius = 1f;
            Vector3 targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (i * 18)), 0, Mathf.Sin(Mathf.Deg2Rad * (i * 18))) * rndRadius;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);
            item.transform.rotation = Quaternion.identity;
        }
        
        for (int i = 0; i < 20; i++)
        {
            int randomType = Random.Range(0, 3); //0,1,2
            string name = diamondDir + "_" + randomType;
            GameObject item = PoolManager.Instance.GetObject(name);
            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = this.transform.position;
            
            int rndAngle = Random.Range(0, 360);
            float rndRadius = 0.5f;
            Vector3 targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * (i * 18)), 0, Mathf.Sin(Mathf.Deg2Rad * (i * 18))) * rndRadius;
            item.GetComponent<DiamondController>().SetExplosionTargetPosition(targetPosition);
            item.transform.rotation = Quaternion.identity;
        }

        // A single red envelope drops at the ring centre for any unlocked stage index of at least
        // 1.
        if (DataManager.Instance.currentUnLockStageIndex >= 1)
        {
            GameObject item = PoolManager.Instance.GetObject(redEnvelope3Dir);
            item.transform.rotation = Quaternion.identity;
            item.transform.SetParent(MapManager.Instance.itemContainer);
            item.transform.position = this.transform.position;
            item.transform.rotation = Quaternion.identity;
        }

        if (DataManager.Instance.currentUnLockStageIndex == 1)
        {
            var data = new Dictionary<string, object>()
            {
                { "finish_stage_1_boss", 1 },
            };
            BIManager.Instance.Track(BIEventName.finish_stage_1_boss.ToString(),data);
        }
    }

    void OnDisable()
    {
        this.UnRegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.UnRegisterLogicMsg(QMsgType.GameResume, OnResume);
    }
    
    private void OnDestroy()
    {
        this.UnRegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.UnRegisterLogicMsg(QMsgType.GameResume, OnResume);
    }

    private GameObject PlaneOBJ;
    private List<Material> OBJRender;
    /// <summary>
    /// Keeps the current look 10% of the time (values 0 to 9 out of 0 to 99). Otherwise it picks
    /// dress 1000 to 1018 and three random colours, so the id always falls in 1 to 1999 and the
    /// colours are applied.
    /// </summary>
    public void ChangeColor()
    {
        if (Random.Range(0, 100) < 10)
        {
            return;
        }
        
        int dressID = Random.Range(0, 19);
        Color R = StaticFunction.Instance.GetRandomColor();
        Color G = StaticFunction.Instance.GetRandomColor();
        Color B = StaticFunction.Instance.GetRandomColor();
        SetPlaneColor(1000 + dressID, R, G, B);
    }
    
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            // Rebuilt on every call from the first material of each skinned or plain mesh renderer
            // under the model, skipping "Tail (Instance)". Reading materials yields per-renderer
            // instances, which is where that suffix comes from.
            OBJRender.Clear();
            SkinnedMeshRenderer[] hds = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
        
            foreach (var hdt in hds)
            {
                Material m = hdt.materials[0];
                if (m.name != "Tail (Instance)")
                    OBJRender.Add(m);
            }

            MeshRenderer[] alldelMesh = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (var hd in alldelMesh)
            {
                Material m = hd.materials[0];
                if (m.name != "Tail (Instance)")
                    OBJRender.Add(m);
            }
        }

        // An id of 0 leaves materials untouched. Any other id loads Color_Dress/Dress{id} into
        // _RGBColorTex, e.g. 1007 loads Dress1007, and ids 1 to 1999 also set the three channel
        // colours.
        switch (dressID)
        {
            case 0:
                break;
            default:
                Texture2D colorTable = (Texture2D)Resources.Load("Color_Dress/Dress"+dressID);
                foreach (var mats in OBJRender)
                {
                    mats.SetTexture("_RGBColorTex", colorTable);
                }

                if (dressID > 0 && dressID < 2000)
                {
                    Color R = colorR, G = colorG, B = colorB;
                    foreach (var mats in OBJRender)
                    {
                        mats.SetColor("_RColor", R);
                        mats.SetColor("_GColor", G);
                        mats.SetColor("_BColor", B);
                    }
                }

                break;
        }
    }
}
