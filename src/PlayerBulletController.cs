/*
 * Shared settings for every player bullet type: the hit effect path, the distance moved per fixed
 * step, damage, and the spawn point and sideways range that some bullets steer by. The pause,
 * resume and return hooks do nothing here.
 */
using UnityEngine;
using QFramework;

/// <summary>
/// 玩家子弹控制器基类
/// </summary>
public class PlayerBulletController : MonoBehaviour,IMsgReceiver
{
    public string explosionDir = "Prefabs/Effect/BubbleRoseHit";
    public float speed = 0.6f;
    public int demage = 10;
    // 发射时的位置
    public Vector3 generatePosition = Vector3.zero;
    // 反射范围
    public float reflectRange = 1f;

    public virtual void OnPause(params object[] paramList){}

    public virtual void OnResume(params object[] paramList){}

    public virtual void ReturnGameObject() { }
}
