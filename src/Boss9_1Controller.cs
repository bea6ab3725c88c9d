/*
 * Runs a boss enemy that flies in and then fights until it is destroyed. Each FixedUpdate, unless
 * the stage is paused or the boss is dead, FireHandler plays a timed gun script chosen by the
 * stage's boss difficulty. MoveHandler then drives the entry glide, followed by a slow sweeping,
 * tilting hover. The state field gates everything: firing and damage only count in Fight, which
 * MoveHandler sets once the boss passes world z 3. On death the model shakes for three seconds,
 * then ReturnGameObject3SecondsLater hides the boss bar and scatters three rings of diamonds plus
 * one red envelope.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;
using UnityEngine.UI;

public class Boss9_1Controller : EnemyController
{
    private string explosionDir = "Prefabs/Effect/BossEnemyExplosion";

    private string diamondDir = "Prefabs/DropItem/Diamond2";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet1";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";

    public string bossName = "波音747";
    private Transform modelContainer;

    private float generateTime;

    /// <summary>
    /// The fire scripts index guns 0 to 9: Easy and Normal reach index 8 and Hard reaches index 9,
    /// so the list needs at least nine guns, or ten for Hard.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;

    private GameObject PlaneOBJ;
    /// <summary>
    /// Materials tinted by SetPlaneColor; the list is rebuilt from PlaneOBJ's renderers on each
    /// call.
    /// </summary>
    private List<Material> OBJRender;
    /// <summary>
    /// Position within the fire script. It advances once per fighting FixedUpdate and is reset on
    /// enable.
    /// </summary>
    private int fireCircleFrameCount;

    /// <summary>
    /// Highest counter value before the script wraps. Because the test is &gt;, the counter runs
    /// 0..300, so one cycle lasts 301 fixed steps on every difficulty.
    /// </summary>
    private int easyTotalFireCircleFrameCount = 300;
    private int normalTotalFireCircleFrameCount = 300;
    private int hardTotalFireCircleFrameCount = 300;

    void Awake()
    {
        // Awake runs before OnEnable, so these cached children are ready before the first enable
        // uses modelContainer and recolors PlaneOBJ; children with these names must exist.
        modelContainer = transform.GetChildByName("ModelContainer");

        PlaneOBJ = transform.GetChildByName("Boss9").gameObject;
        OBJRender = new List<Material>();
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Per-life state is reset every time the object is enabled, so an instance fetched again
        // from the pool starts alive, at full life, in Enter, at the start of its fire script.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        generateTime = Time.time;

        state = EnemyState.Enter;

        // Paired with OnBossDead, which OnDead calls when the boss dies.
        StageManager.Instance.StartBossFight();

        // Clears any tilt or shake offset left on the model by a previous fight or by the death
        // tweens.
        modelContainer.localRotation = Quaternion.identity;
        modelContainer.localPosition = Vector3.zero;

        fireCircleFrameCount = 0;

        // These registrations pair with the unregistrations in OnDisable; both handlers are empty
        // for this boss.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        ChangeColor();
    }

    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180.0f)
        {
            angle.z = angle.z - 360;
        }

        return angle;
    }

    void FixedUpdate()
    {
        // Nothing advances while the stage is paused or after death, which also freezes the fire
        // counter and stops movement during the death shake.
        if (StageManager.Instance.isPause) return;
        if (isDead) return;

        ActionCircle();
    }

    void ActionCircle()
    {
        // Fire runs before move, so nothing fires on the tick where MoveHandler switches to Fight;
        // the script starts at counter 0 on the next tick.
        FireHandler();
        MoveHandler();
    }

    void FireHandler()
    {
        if (state != EnemyState.Fight) return;

        // Any difficulty value not listed falls back to the Easy script.
        switch(StageManager.Instance.bossDifficult)
        {
            case EnemyDifficult.Easy:
                EasyFireHandler();
                break;
            case EnemyDifficult.Normal:
                NormalFireHandler();
                break;
            case EnemyDifficult.Hard:
                HardFireHandler();
                break;
            default:
                EasyFireHandler();
                break;
        }
    }

    /// <summary>
    /// Calls StartFire at counter marks 0, 50, 100, 200 and 250; on Easy, mark 150 does nothing.
    /// What each gun emits after StartFire is up to EnemyFireGunController.
    /// </summary>
    void EasyFireHandler()
    {
        if (state != EnemyState.Fight) return;

        if (fireCircleFrameCount == 0)
        {

            fireGunList[0].StartFire();
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();

        }
        else if (fireCircleFrameCount == 50)
        {

            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {

            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
        }
        else if (fireCircleFrameCount == 200)
        {


            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }


        // Example: at 300 the increment gives 301, which is greater than 300 and resets the
        // counter to 0, so mark 0 fires again on the next tick.
        fireCircleFrameCount++;
        if (fireCircleFrameCount > easyTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Same timeline as Easy, except that mark 250 also starts gun 5.
    /// </summary>
    void NormalFireHandler()
    {
        if (state != EnemyState.Fight) return;

        if (fireCircleFrameCount == 0)
        {

            fireGunList[0].StartFire();
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();

        }
        else if (fireCircleFrameCount == 50)
        {

            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {

            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {
        }
        else if (fireCircleFrameCount == 200)
        {


            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {

            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }


        fireCircleFrameCount++;
        if (fireCircleFrameCount > normalTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    /// <summary>
    /// Same timeline as Normal, except that mark 150 starts gun 9.
    /// </summary>
    void HardFireHandler()
    {
        if (state != EnemyState.Fight) return;
        if (fireCircleFrameCount == 0)
        {

            fireGunList[0].StartFire();
            fireGunList[2].StartFire();
            fireGunList[4].StartFire();

        }
        else if (fireCircleFrameCount == 50)
        {

            fireGunList[8].StartFire();
        }
        else if (fireCircleFrameCount == 100)
        {

            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
        }
        else if (fireCircleFrameCount == 150)
        {

            fireGunList[9].StartFire();
        }
        else if (fireCircleFrameCount == 200)
        {


            fireGunList[0].StartFire();
            fireGunList[1].StartFire();
            fireGunList[2].StartFire();
            fireGunList[3].StartFire();
            fireGunList[4].StartFire();
        }
        else if (fireCircleFrameCount == 250)
        {

            fireGunList[5].StartFire();
            fireGunList[6].StartFire();
            fireGunList[7].StartFire();
        }


        fireCircleFrameCount++;
        if (fireCircleFrameCount > hardTotalFireCircleFrameCount)
        {
            fireCircleFrameCount = 0;
        }
    }

    void MoveHandler()
    {
        // Entry ends once world z drops below 3. The boss bar is shown and filled before state
        // flips to Fight, which also makes the boss damageable.
        if (state == EnemyState.Enter)
        {
            if (transform.position.z < 3.0f)
            {
                FightInfoPanelController.Instance.ShowBossLife();
                FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
                state = EnemyState.Fight;
            }
        }

        // The state is checked again here, so the tick that switches to Fight already runs the
        // hover branch instead of one more 0.1 entry step.
        if (state == EnemyState.Enter)
        {
            // Translate moves along the object's own axes, by 0.1 units per fixed step.
            transform.Translate(Vector3.back * 0.1f);
        }
        else if (state == EnemyState.Fight)
        {
            int rotateZ = 0;
            int rotateX = 0;

            // Sweeps 0.005 units per step between world x -0.5 and 0.5 with a roll target of ±20
            // degrees. If horizonDirection is neither Left nor Right, the boss neither sweeps nor
            // rolls.
            if (horizonDirection == MoveDirection.Left)
            {
                transform.Translate(Vector3.left * 0.005f);
                rotateZ = -20;
                if (transform.position.x < -0.5)
                {
                    horizonDirection = MoveDirection.Right;
                }
            }
            else if (horizonDirection == MoveDirection.Right)
            {
                rotateZ = 20;
                transform.Translate(Vector3.right * 0.005f);
                if (transform.position.x > 0.5)
                {
                    horizonDirection = MoveDirection.Left;
                }
            }

            // Bobs 0.002 units per step between world z 2.8 and 3.2, pitching toward ±10 degrees;
            // this band surrounds the entry stop point of 3.
            if (verticalDirection == MoveDirection.Up)
            {
                rotateX = 10;
                transform.Translate(Vector3.forward * 0.002f);
                if (transform.position.z > 3.2f)
                {
                    verticalDirection = MoveDirection.Down;
                }
            }
            else if (verticalDirection == MoveDirection.Down)
            {
                rotateX = -10;
                transform.Translate(Vector3.back * 0.002f);
                if (transform.position.z < 2.8f)
                {
                    verticalDirection = MoveDirection.Up;
                }
            }

            // Each step eases the model 10% of the remaining way toward the target tilt, so
            // changes of direction bank smoothly. Only the child model rotates; the boss transform
            // whose position the bounds check reads does not.
            modelContainer.localRotation =
                Quaternion.Lerp(
                    modelContainer.localRotation,
                    Quaternion.Euler(new Vector3(rotateX, 0, rotateZ)),
                    0.1f
                );
        }
    }

    public override void OnDemage(int demage)
    {
        // Hits during entry are ignored.
        if (state != EnemyState.Fight) return;

        life -= demage;

        // Life is clamped to 0 so the bar never shows a negative value; the refresh below still
        // runs after OnDead.
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }

        FightInfoPanelController.Instance.RefreshBossLife(bossName, life, lifeMax);
    }

    public override void OnDead()
    {
        // This guard makes the death handling run once per life; OnEnable clears isDead again.
        if (isDead) return;
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        StageManager.Instance.OnBossDead();

        // Shakes position and rotation for three seconds (vibrato 10, randomness 90, fading out).
        // FixedUpdate has stopped because of isDead, so only these tweens move the model
        // meanwhile.
        modelContainer.DOShakePosition(3.0f, new Vector3(0.3f, 0.3f, 0.3f), 10, 90, false, true);
        modelContainer.DOShakeRotation(3.0f, new Vector3(10, 10, 10), 10, 90, true);

        // The return and the loot wait the same three seconds as the shake; Invoke finds the
        // method by its name.
        Invoke("ReturnGameObject3SecondsLater", 3);

        // The explosion effect starts at once at the boss position, parented under the map's
        // explosion container.
        GameObject explosionObj = PoolManager.Instance.GetObject(explosionDir);
        explosionObj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObj.transform.position = gameObject.transform.position;
        explosionObj.transform.rotation = Quaternion.identity;
    }

    void ReturnGameObject3SecondsLater()
    {
        ReturnGameObject();

        // CancelInvoke drops every pending Invoke call on this component.
        CancelInvoke();

        FightInfoPanelController.Instance.HideBossLife();

        // Outer of three rings of 20 diamonds (radii 1.5, 1 and 0.5). Each diamond spawns at the
        // boss and gets a target a*18 degrees around it, so 20 steps cover 360 degrees; for
        // example, a=5 gives 90 degrees, an offset of (0, 0, distance). The int Random.Range(0, 3)
        // yields 0, 1 or 2, which picks the prefab suffix.
        for (int a = 0; a < 20; ++a)
        {
            int colorIndex = Random.Range(0, 3);
            string prePath = diamondDir + "_" + colorIndex;
            GameObject obj = PoolManager.Instance.GetObject(prePath);
            obj.transform.SetParent(MapManager.Instance.itemContainer);
            obj.transform.position = gameObject.transform.position;

            int angle = Random.Range(0, 360);

            float distance = 1.5f;


            Vector3 rotateCenterPosition = gameObject.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * a * 18), 0, Mathf.Sin(Mathf.Deg2Rad * a * 18)) * distance;
            obj.GetComponent<DiamondController>().SetExplosionTargetPosition(rotateCenterPosition);
            obj.transform.rotation = Quaternion.identity;

        }

        // Middle ring at radius 1 with the same 18-degree spacing.
        for (int a = 0; a < 20; ++a)
        {
            int colorIndex = Random.Range(0, 3);
            string prePath = diamondDir + "_" + colorIndex;
            GameObject obj = PoolManager.Instance.GetObject(prePath);
            obj.transform.SetParent(MapManager.Instance.itemContainer);
            obj.transform.position = gameObject.transform.position;

            int angle = Random.Range(0, 360);

            float distance = 1f;


            Vector3 rotateCenterPosition = gameObject.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * a * 18), 0, Mathf.Sin(Mathf.Deg2Rad * a * 18)) * distance;
            obj.GetComponent<DiamondController>().SetExplosionTargetPosition(rotateCenterPosition);
            obj.transform.rotation = Quaternion.identity;

        }

        // Inner ring at radius 0.5.
        for (int a = 0; a < 20; ++a)
        {
            int colorIndex = Random.Range(0, 3);
            string prePath = diamondDir + "_" + colorIndex;
            GameObject obj = PoolManager.Instance.GetObject(prePath);
            obj.transform.SetParent(MapManager.Instance.itemContainer);
            obj.transform.position = gameObject.transform.position;

            int angle = Random.Range(0, 360);

            float distance = 0.5f;


            Vector3 rotateCenterPosition = gameObject.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * a * 18), 0, Mathf.Sin(Mathf.Deg2Rad * a * 18)) * distance;
            obj.GetComponent<DiamondController>().SetExplosionTargetPosition(rotateCenterPosition);
            obj.transform.rotation = Quaternion.identity;

        }

        // One red envelope drops at the boss's center.
        GameObject redEnvelope3Obj = PoolManager.Instance.GetObject(redEnvelope3Dir);
        redEnvelope3Obj.transform.rotation = Quaternion.identity;
        redEnvelope3Obj.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelope3Obj.transform.position = gameObject.transform.position;
        redEnvelope3Obj.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Unregisters when the object is disabled, for example when it returns to the pool; OnDestroy
    /// repeats the same calls.
    /// </summary>
    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    //--------------------------Change Color------------------------
    public void ChangeColor()
    {
        // Rolls of 0..9 out of 0..99, about 10% of enables, keep the current look and skip
        // recoloring.
        int randomOne = Random.Range(0, 100);
        if (randomOne < 10) return;

        // The int Random.Range excludes its max, so dressID is 0..18. Offset by 1000, it selects
        // dress textures 1000 to 1018.
        int dressCount = 19;

        int dressID = Random.Range(0, dressCount);

        Color RColor = StaticFunction.Instance.GetRandomColor();
        Color GColor = StaticFunction.Instance.GetRandomColor();
        Color BColor = StaticFunction.Instance.GetRandomColor();

        // Every ID passed here is between 1000 and 1018, so SetPlaneColor always applies both the
        // texture and the three colors.
        SetPlaneColor(1000 + dressID, RColor, GColor, BColor);

    }
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            // The list is rebuilt on each call. If PlaneOBJ is null, the materials from the
            // previous call stay in it.
            OBJRender.Clear();
            SkinnedMeshRenderer[] paintedObjsSkinMeshRenderList = PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer renderer in paintedObjsSkinMeshRenderList)
            {
                // Renderer.materials returns per-renderer instances, which is why the names carry
                // the " (Instance)" suffix. Only the first material slot of each renderer is
                // tinted, and tail materials are skipped.
                Material mat = renderer.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }

            // Renderers without skinning are collected the same way.
            MeshRenderer[] paintedObjsMeshRenderList = PlaneOBJ.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer renderer in paintedObjsMeshRenderList)
            {
                Material mat = renderer.materials[0];
                if (mat.name != "Tail (Instance)")
                {
                    OBJRender.Add(mat);
                }
            }
        }

        {
            int textureId = dressID;
            // An ID of 0 leaves textures and colors untouched.
            if (textureId != 0)
            {
                // Loaded from a Resources folder by a name built from the ID.
                Texture2D texture = (Texture2D)Resources.Load<Texture2D>("Color_Dress/Dress" + textureId);


                foreach (Material material in OBJRender)
                {
                    material.SetTexture("_RGBColorTex", texture);
                }

                // Only IDs 1 to 1999 also get the three mask colors; IDs of 2000 and above get the
                // texture alone.
                if (textureId > 0 && textureId < 2000)
                {
                    Color colorR1 = colorR;
                    Color colorG1 = colorG;
                    Color colorB1 = colorB;

                    foreach (Material material in OBJRender)
                    {
                        // Every material in the list receives the same three colors on its
                        // _RColor, _GColor and _BColor properties.
                        material.SetColor("_RColor", colorR1);
                        material.SetColor("_GColor", colorG1);
                        material.SetColor("_BColor", colorB1);
                    }
                }
            }
        }
    }
}
