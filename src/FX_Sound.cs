/*
 * Plays one clip from an array when the object is created (after a random delay), when it is
 * destroyed, or both, but only while the saved sound setting is on. The clip goes either to a new
 * AudioSource on this object or to the shared Muise_Sound player.
 */
using UnityEngine;

public class FX_Sound : MonoBehaviour {
    [Tooltip("随机播放开关,否则播放组中第一条声音")]
    public bool Rand_Key;

    [Tooltip ("音效组")]
    public AudioClip[] SoundFX;

    [Tooltip("独占时段播放")]
    public bool Alone_Key;

    [Tooltip("创建立刻播放")]
    public bool StartPlay_Key;

    public float StartPlayTime;

    [Tooltip("创建播放延迟时间随机偏移")]
    public float StartPlayTimeOffse;

    [Tooltip("删除时进行播放")]
    public bool DeletePlay_Key;

    [Tooltip("循环播放开关")]
    public bool Loop_Key;

    [Tooltip("在自身位置播放，实现立体音效")]
    public bool SelfPosSound;

    void Start()
    {
        if (StartPlay_Key)
        {
            // The delay is drawn between StartPlayTime and StartPlayTime plus the offset, so 0.2
            // and 0.3 give a delay of 0.2 to 0.5 seconds.
            Invoke("Play", Random.Range(StartPlayTime, StartPlayTime + StartPlayTimeOffse));
        }
    }

    void OnDestroy()
    {
        if (DeletePlay_Key)
        {
            Play();
        }
    }

    void Play()
    {
        if (SystemSaveMain.mySave.Sound_Key)
        {
            int RandID = 0;
            // The int overload of Random.Range excludes its upper bound, so the index stays below
            // SoundFX.Length; without Rand_Key index 0 is used.
            if (Rand_Key) { RandID = Random.Range(0, SoundFX.Length); }
            if (SoundFX[RandID] != null)
            {
                if (SelfPosSound)//在独立位置播放
                {
                    // A new AudioSource is added on each call, so the sound comes from this
                    // object's position; Alone_Key and Loop_Key do not apply on this path.
                    AudioSource myAS = gameObject.AddComponent<AudioSource>();
                    myAS.clip = SoundFX[RandID];
                    myAS.Play();
                }
                else
                {
                    //播放
                    Muise_Sound.FX_Sound.PlayFX(SoundFX[RandID], Alone_Key, Loop_Key);
                }
            }
        }
    }
}
