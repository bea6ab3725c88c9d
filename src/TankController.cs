using UnityEngine;

/// <summary>
/// Base for ground tanks that each own one pooled collider object placed in the fight space.
/// CreateTankCollider takes a collider from the pool, puts it at the tank's mapped position facing
/// the tank's forward, and links the two both ways. ReturnTankCollider breaks the back link, moves
/// the collider under the dead-enemy container and pools it. Clear returns both the collider and
/// the tank.
/// </summary>
public class TankController : EnemyController
{
    public TankColliderController tankColliderController;
    public string tankColliderDir = "Prefabs/Enemy/TankCollider/TankCollider1_1_0";

    public Vector3 generatePosition;


    public float moveRangeX = 1f;
    public float moveRangeZ = 1f;

    public MoveDirection moveDirection = MoveDirection.Down;

    public bool canMoveX;
    public bool canMoveZ;


    public virtual void CreateTankCollider()
    {
        GameObject gameObject = PoolManager.Instance.GetObject(tankColliderDir);
        gameObject.transform.SetParent(MapManager.Instance.enemyContainer);
        // The collider lives in fight coordinates, so the ground position is mapped before it is
        // placed.
        gameObject.transform.position = MapManager.Instance.GroundPositionToFightPosition(transform.position);
        gameObject.transform.rotation = Quaternion.LookRotation(transform.forward);
        TankColliderController tankColliderController = gameObject.GetComponent<TankColliderController>();
        this.tankColliderController = tankColliderController;
        tankColliderController.tankController = this;
    }

    public virtual void ReturnTankCollider()
    {
        // Needs an earlier CreateTankCollider; this tank's own reference to the collider is left
        // set.
        tankColliderController.tankController = null;
        tankColliderController.transform.SetParent(MapManager.Instance.deadEnemyContainer);
        PoolManager.Instance.ReturnObject(tankColliderController.gameObject);
    }


    public virtual void Clear()
    {
        ReturnTankCollider();
        ReturnGameObject();
    }
}
