/*
 * Attaches a looping AudioSource for one clip, then starts or stops it from the saved sound
 * setting combined with Play_Key. In a game scene it also watches GameMainData's Touch_Key, and
 * any change of that flag stops playback.
 */
using UnityEngine;

public class FX_SoundPlay : MonoBehaviour {
    public AudioClip SoundFX;
    AudioSource my_AS;
    bool Now_Key;
    public bool Play_Key;//只能描述外不能被动改变

    // Use this for initialization
    void Start () {
        if (GameMainData.Instance != null)
        {
            Now_Key = GameMainData.Instance.Touch_Key;
            //进行声音文件的载入
            Play();
            Set();
            // Play_Key is assigned after Set, so the first Set uses the inspector value; later Set
            // calls use the Touch_Key value copied here.
            Play_Key = Now_Key;
        }
        else
        {
            Now_Key = SystemSaveMain.mySave.Sound_Key;
            //进行声音文件的载入
            Play();
            Set();
        }

    }
    
    // Update is called once per frame
    void Update () {
        if (GameMainData.Instance == null || GameMainData.Instance.GameOver_Key)
        {
            return;
        }

        if (GameMainData.Instance != null)
        {
            if (GameMainData.Instance.Touch_Key != Now_Key)
            {
                Now_Key = GameMainData.Instance.Touch_Key;
                // A change of Touch_Key clears Play_Key, so the loop stops; it only starts again
                // when outside code sets Play_Key and calls Set.
                Play_Key = false;
                Set();
            }
        }
        else
        {
            if (Now_Key != SystemSaveMain.mySave.Sound_Key)
            {
                Now_Key = SystemSaveMain.mySave.Sound_Key;
                Set();
            }
        }
    }

    //设置播放－－外接口
    public void Set()
    {
        // Playback needs both the saved sound setting and Play_Key; with no clip, my_AS stays null
        // and Set does nothing.
        if (SystemSaveMain.mySave.Sound_Key && Play_Key)
        {
            if (my_AS != null)
            {
                my_AS.Play();
            }
        }
        else if (my_AS != null)
        {
            my_AS.Stop();
        }
    }

    //构造播放
    void Play()
    {
        if (SoundFX != null)//如果声音文件存在
        {
            // Play only builds and configures the looping source and never starts it; starting is
            // left to Set.
            my_AS = gameObject.AddComponent<AudioSource>();//载入声音模块
            my_AS.clip = SoundFX;
            my_AS.loop = true;
        }
    }

}
