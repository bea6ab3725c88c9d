/*
 * Fires a fan of bouncing bullets. FireHandler limits the rate using lastFireTime, plays the sound
 * and calls Fire. Fire takes gunLevel bullets from the pool, spaces and angles them symmetrically,
 * and gives each the gun position and a bounce range.
 */
using QFramework;
using UnityEngine;

// 绿色枪
public class PlayerGreenFireGunController : PlayerFireGunController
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
        if (FightPlayerInfoManager.Instance.gunLevel <= 2)
        {
            // Levels up to 2 wait only fireIneterval / 1.5 between shots, while higher levels wait
            // the full interval.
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

        lastFireTime = Time.time;
        PlayFireAudio();
        Fire();
    }

    private void Fire()
    {
        Quaternion rotaion = Quaternion.Euler(0, 30, 0);
        for (int i = 0; i < FightPlayerInfoManager.Instance.gunLevel; i++)
        {
            GameObject obj = PoolManager.Instance.GetObject(bulletDir);
            obj.transform.SetParent(MapManager.Instance.playerBulletContainer);
            // Bullets sit 0.04 apart, centred on the gun, so level 3 gives x offsets of -0.04, 0
            // and 0.04.
            obj.transform.position = this.transform.position + new Vector3(-0.02f * (FightPlayerInfoManager.Instance.gunLevel - 1) + 0.04f * i, 0, 0);
            
            var controller = obj.GetComponent<PlayerBulletController>();
            controller.generatePosition = this.transform.position;
            // The bounce half-width grows by 0.5 per level above 1: it is 0 at level 1, 0.5 at
            // level 2 and 1 at level 3.
            controller.reflectRange = 0.5f * (FightPlayerInfoManager.Instance.gunLevel - 1);

            // Angles step 30 degrees around zero, so level 3 gives -30, 0 and 30 degrees.
            rotaion = Quaternion.Euler(0, -15 * (FightPlayerInfoManager.Instance.gunLevel - 1) + 30 * i, 0);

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
