using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for a tank's collider object, holding its gun point, the back link to its owning tank, and
/// the guns it can fire.
/// </summary>
public class TankColliderController : EnemyController
{
    public Transform gunPoint;
    public TankController tankController;

    public List<EnemyFireGunController> fireGunList;

    public virtual void SetTankController(TankController tankController)
    {
        this.tankController = tankController;
    }

    public virtual void StartFire(int type = 0)
    {

    }
}
