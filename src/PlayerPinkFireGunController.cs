/*
 * Fires a straight volley. FireHandler lets a shot through once fireIneterval has passed since
 * lastFireTime and plays the sound. Fire then lays gunLevel pooled bullets side by side.
 */
using QFramework;
using UnityEngine;

public class PlayerPinkFireGunController : PlayerFireGunController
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

        for (int i = 0; i < FightPlayerInfoManager.Instance.gunLevel; i++)
        {
            GameObject obj = PoolManager.Instance.GetObject(bulletDir);
            obj.transform.SetParent(MapManager.Instance.playerBulletContainer);
            // Bullets sit 0.1 apart, centred on the gun, so level 3 gives x offsets of -0.1, 0 and
            // 0.1. Every bullet shares the gun's forward.
            obj.transform.position = this.transform.position + new Vector3(-0.05f * (FightPlayerInfoManager.Instance.gunLevel - 1) + 0.1f * i, 0, 0);
            obj.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
    }

    protected override void PlayFireAudio()
    {
        if(audioFire != null){
            audioFire.Play();
        }
    }
}
