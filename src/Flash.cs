/*
 * Tints a model with a flash colour that fades out frame by frame, and can make its renderers
 * blink for a set time. Start makes instance copies of one material slot on every child skinned
 * and plain mesh renderer, skips materials named "Tail", and records the copies. FlashGo raises
 * the shader intensity to 1, and Update then eases it back toward AlphaMin. KillFlashGO starts a
 * FixedUpdate blink, and KillFlashOff ends it by re-enabling every recorded renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flash : MonoBehaviour
{
    //用于动态材质设置的ID值
    private int MaterialID;
    //要展示表现时的颜色
    public Color FlashColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    //透明度
    private float Alpha;
    //透明度最小值
    private float AlphaMin;
    //颜色变换速度
    public float FlashSpeed = 0.5f;
    //需要控制颜色表现的模型材质列表
    public List<SkinnedMeshRenderer> OBJSkinRender = new List<SkinnedMeshRenderer>();
    public List<MeshRenderer> OBJMeshRender = new List<MeshRenderer>();
    public List<Material> OBJMater = new List<Material>();
    //受击时的表现比例
    public float BloodRatio = 10.0f;//值越小越严重
    //当前血量
    public float NowBlood = float.MaxValue;

    //表现开关
    public bool KillFlash;  //不受压帧影响
    private bool KillFlash_Flag = false;
    private float KillFlash_LongTime = 0.05f;
    private float KillFlash_ShowTime;

    // Use this for initialization
    void Start()
    {
            AlphaMin = 0.0f;
            //激活受击表现动态材质并赋值处理
            SkinnedMeshRenderer[] AllSMR = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer AllSM in AllSMR)
            {
                // The name is checked on sharedMaterials first so that excluded materials are
                // never instanced; reading .materials creates a per-renderer copy, so tint changes
                // affect only this object.
                Material mMaterial = AllSM.sharedMaterials[MaterialID];
                if (mMaterial.name != "Tail")//拖尾的RW动态材质不能被挪用，否则会变异导致崩溃
                {
                    mMaterial = AllSM.materials[MaterialID];
                    mMaterial.SetColor("_FlashColor", new Color(FlashColor.r, FlashColor.g, FlashColor.b, 1.0f));
                    mMaterial.SetFloat("_FlashIntensity", 0.0f);
                    mMaterial.SetFloat("_BloodID", BloodRatio);
                    // OBJMater collects materials from both renderer kinds, so Update and FlashGo
                    // write to them all in one loop.
                    OBJMater.Add(mMaterial);
                    OBJSkinRender.Add(AllSM);
                }
            }
            //激活受击表现动态材质并赋值处理
            MeshRenderer[] AllMR = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer AllM in AllMR)
            {
                Material mMaterial = AllM.sharedMaterials[MaterialID];
                if (mMaterial.name != "Tail")//拖尾的RW动态材质不能被挪用，否则会变异导致崩溃
                {
                    mMaterial = AllM.materials[MaterialID];
                    mMaterial.SetColor("_FlashColor", new Color(FlashColor.r, FlashColor.g, FlashColor.b, 1.0f));
                    mMaterial.SetFloat("_FlashIntensity", 0.0f);
                    mMaterial.SetFloat("_BloodID", BloodRatio);
                    OBJMater.Add(mMaterial);
                    OBJMeshRender.Add(AllM);
                }
            }
    }

    // Update is called once per frame
    void Update()
    {
        //颜色渐变
        if (Alpha != AlphaMin)//颜色表现进行处理
        {
            // Each frame keeps the fraction FlashSpeed of the gap above AlphaMin. With AlphaMin 0
            // and speed 0.5, the value goes 1 → 0.5 → 0.25 → 0.125 → 0.0625, then snaps to 0. The
            // fade is counted in frames, not seconds.
            Alpha = Mathf.Lerp(AlphaMin, Alpha, FlashSpeed);
            if (Alpha - AlphaMin < 0.1f)
            {
                // Snapping makes Alpha equal AlphaMin exactly, so the check above stops further
                // material writes.
                Alpha = AlphaMin;
            }
            foreach (Material Mater in OBJMater)
            {
                Mater.SetFloat("_FlashIntensity", Alpha);
            }
        }
    }

    //非绑定帧，不受压帧影响
    void FixedUpdate()
    {
        if (KillFlash)
        {
            // Toggles visibility at most once per FixedUpdate and no sooner than 0.05 s after the
            // last toggle, so one on/off cycle takes at least 0.1 s.
            if (Time.time > KillFlash_ShowTime)
            {
                KillFlash_Flag = !KillFlash_Flag;
                FlashShow(KillFlash_Flag);
                KillFlash_ShowTime = Time.time + KillFlash_LongTime;
            }
        }
    }

    //受到伤害
    public void FlashGo()
    {
        Alpha = 1.0f;
        foreach (Material Mater in OBJMater)
        {
            //设置颜色和颜色过渡
            Mater.SetColor("_FlashColor", new Color(FlashColor.r, FlashColor.g, FlashColor.b, 1.0F));
            Mater.SetFloat("_FlashIntensity", Alpha);
            //设置溶解程度
            Mater.SetFloat("_BloodID", BloodRatio);
        }
        if (NowBlood < 1)
        {
            // At low health the fade stops at half intensity, so the tint stays visible instead of
            // clearing.
            AlphaMin = 0.5f;//宁死不屈颜色渐变
        }
        else
        {
            AlphaMin = 0.0f;//否则恢复原有颜色
        }
    }

    //开关产生器－－－－产生器有受击表现但不受表现影响
    public void KillFlashGO(float myTime)
    {
        KillFlash = true;
        Invoke("KillFlashOff", myTime);
        // Setting the show time to now makes the first FixedUpdate after this call toggle at once.
        KillFlash_ShowTime = Time.time;
    }

    //销毁了产生器无法正常复原－－主动复原
    private void KillFlashOff()
    {
        KillFlash = false;
        // Ends on visible, so the model is not left hidden if blinking stopped mid-cycle.
        FlashShow(true);
    }

    //显示和隐藏
    private void FlashShow(bool Key)
    {
        foreach (SkinnedMeshRenderer SKMR in OBJSkinRender)
        {
            // Skips renderers recorded in Start that have been destroyed since.
            if (SKMR != null)
            {
                SKMR.enabled = Key;
            }
        }

        foreach (MeshRenderer MeR in OBJMeshRender)
        {
            if (MeR != null)
            {
                MeR.enabled = Key;
            }
        }
    }
}
