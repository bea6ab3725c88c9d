/*
 * Fires a narrow fan. FireHandler waits fireIneterval since lastFireTime, plays the sound and
 * calls Fire. Fire spawns gunLevel pooled bullets, spaced and angled symmetrically about the gun's
 * forward.
 */
using QFramework;
using UnityEngine;

// 红色枪
public class PlayerRedFireGunController : PlayerFireGunController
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

    // 开火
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
            // Angles step 6 degrees around zero, so level 3 gives -6, 0 and 6 degrees.
            rotaion = Quaternion.Euler(0, -3 * (FightPlayerInfoManager.Instance.gunLevel - 1) + 6 * i, 0);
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
