/*
 * Fires a fan of straightening bullets. FireHandler limits the rate with lastFireTime, plays the
 * sound and calls Fire. Fire takes gunLevel pooled bullets, offsets and angles them symmetrically,
 * and gives each the gun position and its own sideways range.
 */
using QFramework;
using UnityEngine;
// 散射子弹
public class PlayerScattingFireGunController : PlayerFireGunController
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
        if (Time.time - lastFireTime < fireIneterval)
        {
            return;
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
            // Shots nearer the centre get a smaller range, so they straighten sooner. At level 3
            // the ranges are 0.05, 0 and 0.05; at level 4 they are 0.05, 0, 0 and 0.05.
            if(FightPlayerInfoManager.Instance.gunLevel % 2 == 0){
                // For even levels, |2i - (gunLevel - 1)| is odd, and integer division by 2 rounds
                // it down. This gives the two middle shots a range of 0.
                int temp = Mathf.Abs(2 * i - (FightPlayerInfoManager.Instance.gunLevel - 1)) / 2;
                controller.reflectRange = temp * 0.05f;
            }else{
                // For odd levels, the range is the distance from the middle index gunLevel / 2,
                // which is index 1 at level 3.
                int temp = Mathf.Abs(i - FightPlayerInfoManager.Instance.gunLevel / 2);
                controller.reflectRange = temp * 0.05f;
            }

            // Angles step 20 degrees around zero, so level 3 gives -20, 0 and 20, and level 4
            // gives -30, -10, 10 and 30.
            rotaion = Quaternion.Euler(0, -10 * (FightPlayerInfoManager.Instance.gunLevel - 1) + 20 * i, 0);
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
