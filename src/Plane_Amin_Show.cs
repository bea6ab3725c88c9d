/*
 * Toggles a plane between flying and landed: each accepted SetFly flips Fly_Key and drives the
 * Animator bool, the sound player, the particles and an attached missile point. Calls within 7
 * seconds of the last accepted one are ignored unless NoWait is set.
 */
using UnityEngine;

public class Plane_Amin_Show : MonoBehaviour
{
    public bool Fly_Key;
    public Animator _animator;
    public FX_SoundPlay myFX_Sound;
    public ParticleSystem[] Par_FX;///粒子效果

    public GameObject MissileDot;
    public Vector3 OldPos;

    public float PlayTime;
    public bool MissNOMove;///是否移动
    public bool ShowMissKey; ///显示小路点
    public bool NoWait;
    void Start()
    {
        // MinValue makes the first SetFly pass the 7-second gate.
        PlayTime = float.MinValue;
        myFX_Sound = gameObject.GetComponent<FX_SoundPlay>();

        ///动作
        if (_animator == null)
        {
            _animator = gameObject.GetComponent<Animator>();
        }

        for (int i = 0; i < Par_FX.Length; ++i)
        {
            if (Par_FX[i] != null)
            {
                Par_FX[i].Stop();
            }
        }
    }
    public void SetFly()
    {
        // Example: with PlayTime 10, a call at 15 is ignored and a call at 17.5 is accepted.
        if (Time.time > (PlayTime + 7) || NoWait)
        {
            PlayTime = Time.time;

            ///动作
            if (_animator != null)
            {
                Fly_Key = !Fly_Key;
                _animator.SetBool("Fly_Key", Fly_Key);

                ///声音
                if (myFX_Sound != null)
                {
                    myFX_Sound.Play_Key = Fly_Key;
                    myFX_Sound.Set();
                }

                // The missile only moves when an Animator exists, because this block is inside
                // that check.
                if (MissileDot != null && !MissNOMove)
                {
                    if (Fly_Key)
                    {
                        MiniItween.DeleteType(MissileDot, MiniItween.Type.MoveTo);
                        // Taking off sends the missile point to ten times its world position over
                        // one second.
                        MiniItween.MoveTo(MissileDot, MissileDot.transform.position * 10, 1, MiniItween.EasingType.easeInCirc, true);
                    }
                    else
                    {
                        // Landing brings the missile back after a 5-second delay.
                        Invoke("MoveMissile", 5);
                    }
                }
            }

            ///粒子
            for (int i = 0; i < Par_FX.Length; ++i)
            {
                if (Par_FX[i] != null)
                {
                    if (Fly_Key)
                    {
                        Par_FX[i].Play();
                    }
                    else
                    {
                        Par_FX[i].Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// OldPos is only read in this class, so its value must be set from outside it.
    /// </summary>
    void MoveMissile()
    {
        MiniItween.DeleteType(MissileDot, MiniItween.Type.MoveTo);
        MiniItween.MoveTo(MissileDot, OldPos, 1, MiniItween.EasingType.easeOutQuart, true);
    }
}
