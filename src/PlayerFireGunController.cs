/*
 * Base for player guns. Subclasses override FireHandler and compare Time.time against lastFireTime
 * and fireIneterval to limit how often they fire.
 */
using UnityEngine;

// 开火基类
public class PlayerFireGunController : MonoBehaviour
{
    public string bulletDir = "Prefabs/PlayerBullet/PlayerPinkBullet";
    public float fireIneterval = 0.2f;
    protected float lastFireTime;

    private void Awake() {
    }

    private void OnEnable() {
    }

    public virtual void FireHandler(bool canFire) {
    }

    protected virtual void PlayFireAudio() {
    }
}
