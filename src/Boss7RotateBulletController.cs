/*
 * Enemy bullet that only damages the player on trigger contact, scaled by the stage damage rate as
 * a percentage; it does not move, expire or return to the pool on its own.
 */
using UnityEngine;
using QFramework;
using DG.Tweening;

public class Boss7RotateBulletController : EnemyBulletController, IMsgReceiver
{
    private void Start()
    {

    }

    private void OnEnable()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerPlaneController>().OnDemage(demage * StageManager.Instance.demageRate / 100);
        }
    }
}
