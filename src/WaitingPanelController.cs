/*
 * Lets the waiting panel return itself to the object pool.
 */
using UnityEngine;

public class WaitingPanelController : MonoBehaviour
{
    public void Close()
    {
        PoolManager.Instance.ReturnObject(gameObject);
    }
}
