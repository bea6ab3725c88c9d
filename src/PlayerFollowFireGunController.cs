/*
 * Fires homing bullets. FireHandler enforces the fire interval using lastFireTime, plays the shot
 * sound and calls Fire. Fire takes gunLevel bullets from the pool and gives each an entry point
 * half a unit from the gun along a spread direction. Each bullet then flies its own curved entry
 * and homing phase.
 */
using QFramework;
using UnityEngine;

// 追踪枪
public class PlayerFollowFireGunController : PlayerFireGunController
{
    private AudioSource audioFire;

    private void Awake() {
        audioFire = GetComponent<AudioSource>();
    }


    public override void FireHandler(bool canFire) {
        //限制开火
        if (!canFire)
            return;


        //限制射速
        if (FightPlayerInfoManager.Instance.gunLevel <= 1)
        {
            // At gun level 1 or below, the wait is shortened to fireIneterval / 1.5, so 0.2 s
            // becomes about 0.133 s.
            if (Time.time - lastFireTime < fireIneterval / 1.5f)
            {
                return;
            }
        }
        else
        {
            if (Time.time - lastFireTime < fireIneterval)
            {
                return;
            }
        }

        // The time is stamped and the sound plays before Fire runs, even when gunLevel is 0 or
        // less and no bullet is spawned.
        lastFireTime = Time.time;
        PlayFireAudio();
        Fire();
    }

    private void Fire()
    {
        Quaternion rotaion = Quaternion.Euler(0,30,0);

        for (int i = 0; i < FightPlayerInfoManager.Instance.gunLevel; i++)
        {
            GameObject obj = PoolManager.Instance.GetObject(bulletDir);
            obj.transform.SetParent(MapManager.Instance.playerBulletContainer);
            obj.transform.position = this.transform.position + new Vector3( 0,0,-0.5f);
            PlayerFollowBulletController controller = obj.GetComponent<PlayerFollowBulletController>();

            // Level 2 fans its two bullets to -20 and +20 degrees. Other levels spread the bullets
            // evenly around a full circle, so level 3 gives 0, 120 and 240 degrees.
            if (FightPlayerInfoManager.Instance.gunLevel == 2)
            {
                var detlaAngle = -20f;

                rotaion = Quaternion.Euler(0, detlaAngle + 40 * i, 0);
            }
            else
            {
                
                rotaion = Quaternion.Euler(0,360f * i / FightPlayerInfoManager.Instance.gunLevel,0);
            }

            var dir = rotaion * this.transform.forward;
            // The entry target is 0.5 units from the gun along the rotated forward, while the
            // bullet itself starts 0.5 units behind the gun on z.
            var enterEndPos = this.transform.position + dir.normalized * 0.5f;
            controller.SetEnterPosition(enterEndPos);

            // Facing is set after the entry tween has started. Homing later turns the bullet from
            // this heading.
            obj.transform.rotation = Quaternion.LookRotation(rotaion * this.transform.forward);
        }
    }

    protected override void PlayFireAudio()
    {
        if(audioFire != null){
            audioFire.Play();
        }
    }
}
