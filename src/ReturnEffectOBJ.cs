/*
 * Returns this pooled effect object to the pool three seconds after each enable, then cancels any
 * other pending invokes.
 */
using UnityEngine;

public class ReturnEffectOBJ : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("ReturnGameObject", 3f);
    }
    
    void ReturnGameObject()
    {
        PoolManager.Instance.ReturnObject(this.gameObject);
        this.CancelInvoke();
    }
}
