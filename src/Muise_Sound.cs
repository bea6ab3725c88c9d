/*
 * Central audio player, reached through the static FX_Sound reference set in Awake. It owns the
 * background-music AudioSource on the same object, starts or stops it from the saved music
 * setting, and fades it each frame by the game's Touch_Key. Effects play by adding one AudioSource
 * per sound to list_Sound, and Update prunes each source once it stops. The Play variants differ
 * only in whether they apply the 20-source cap, a same-clip check, or both.
 */
using System.Collections.Generic;
using UnityEngine;
public class Muise_Sound : MonoBehaviour {
    public string _ = "声音主程序";
    public AudioSource MuiseFile;
    public List<AudioSource> list_Sound = new List<AudioSource>();
    public static Muise_Sound FX_Sound;
    public float BG_VolumeMax = 1.0f;
    void Awake() {//系统准备指令
        FX_Sound = this;
        MuiseFile = this.gameObject.GetComponent<AudioSource>();
        // Music starts silent so that Update fades it in.
        MuiseFile.volume = 0.0f;
    }
    void Start() {
        //系统指示
        //背景音乐是否开启
        if (SystemSaveMain.mySave.Music_Key)
        {
            MuiseFile.Play();//开启
        }
        else
        {
            MuiseFile.Stop();
        }
    }
    void Update() {
        if (GameMainData.Instance != null)
        {
            if (GameMainData.Instance.Touch_Key)//游戏状态下处理声音
            {
                if (MuiseFile.volume < BG_VolumeMax)
                {
                    // Moves 1% of the remaining gap each frame, so the fade-in is slow and depends
                    // on frame rate.
                    MuiseFile.volume = Mathf.Lerp(MuiseFile.volume, BG_VolumeMax, 0.01f);
                }

            }
            else //暂停或者游戏结束状态下逐渐丢ff
            {
                if (MuiseFile.volume > 0)
                {
                    // Lerp(0, v, 0.9) equals 0.9·v, so volume drops 10% per frame: 1.0, 0.9, 0.81
                    // and so on.
                    MuiseFile.volume = Mathf.Lerp(0, MuiseFile.volume, 0.9f);
                }
            }
        }
        else
        {
            // Outside a game scene, music always fades toward BG_VolumeMax.
            MuiseFile.volume = Mathf.Lerp(MuiseFile.volume, BG_VolumeMax, 0.01f);
        }

        if (list_Sound.Count > 0)
        {
            for (int i = 0; i < list_Sound.Count; i++)
            {
                AudioSource FileP = list_Sound[i];
                if (!FileP.isPlaying)
                {
                    // Removing during the forward loop shifts later entries down, so the entry
                    // after a removed one is checked on the next frame instead.
                    list_Sound.Remove(FileP);
                    Destroy(FileP);
                }
            }
        }
    }
    /// <summary>
    /// 单首循环背景声音结构
    /// </summary>
    public void Play(string S_Name) {//--递增型声音
        if (SystemSaveMain.mySave.Sound_Key)//如果音效允许开启
        {
            // Clips load from Resources by name, so "LevelUp" loads Sound/LevelUp.
            AudioClip mp3 = (AudioClip)Resources.Load("Sound/" + S_Name, typeof(AudioClip));
            //为什么要不停生成，是为了针对那些可叠加声音比如爆炸音
            if (mp3 != null){
                // Drops the sound when 20 or more sources are active.
                if (list_Sound.Count < 20) {
                    Sound_GO(mp3);
                }

            }else{
                Debug.Log("无法载入－－－－声音:" + S_Name);
            }
        }
    }
    public void Play_Must(string S_Name)
    {
        if (SystemSaveMain.mySave.Sound_Key)//如果音效允许开启
        {
            AudioClip mp3 = (AudioClip)Resources.Load("Sound/" + S_Name, typeof(AudioClip));
            //为什么要不停生成，是为了针对那些可叠加声音比如爆炸音
            if (mp3 != null)
            {
                Sound_GO(mp3);//必须播放不受数量限制
            }
            else
            {
                Debug.Log("无法载入－－－－声音:" + S_Name);
            }
        }
    }
    /// <summary>
    /// FX本体声音处理
    /// </summary>
    public void PlayFX(AudioClip SoundFile, bool Alone, bool Loop)//--独占播放
    {
        if (SystemSaveMain.mySave.Sound_Key)//FX独占
        {
            if (Alone)//如果区分独占播放
            {
                // With Alone set, the sound is skipped if the same clip is still in the list,
                // whether playing or not yet pruned; no count cap applies here.
                bool SoundHave = false;
                for (int i = 0; i < list_Sound.Count; i++)
                {
                    if (list_Sound[i].clip == SoundFile) { SoundHave = true; }
                }
                if (SoundFile != null && SoundHave == false) { Sound_GO(SoundFile); }
            }
            else//否则没有关系
            {
                if (SoundFile != null) { Sound_GO(SoundFile); }
            }
        }
    }
    public void Play_Alone(string S_Name) {//--独占播放
        if (SystemSaveMain.mySave.Sound_Key && SystemSaveMain.mySave.Sound_Key)//如果音效受击开启
        {
            AudioClip mp3 = (AudioClip)Resources.Load("Sound/" + S_Name, typeof(AudioClip));
            if (mp3 != null){
                // Play_Alone applies both the 20-source cap and the same-clip check.
                if (list_Sound.Count < 20)
                {
                    bool SoundHave = false;
                    for (int i = 0; i < list_Sound.Count; i++){
                        if (list_Sound[i].clip == mp3) { SoundHave = true; }
                    }
                    if(SoundHave == false) { Sound_GO(mp3); }
                }
            }else{
                Debug.Log("无法载入－－－－声音:" + S_Name);
            }
        }
    }

    void Sound_GO(AudioClip SoundFile) {
        // A separate source per sound lets overlapping plays run without cutting each other off;
        // loop stays off, so each source ends and Update prunes it.
        AudioSource _SoundFile = this.gameObject.AddComponent<AudioSource>();//创建声音模块
        _SoundFile.clip = SoundFile;
        _SoundFile.Play();
        list_Sound.Add(_SoundFile);
    }

}
