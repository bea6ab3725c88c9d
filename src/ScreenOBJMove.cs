/*
 * Moves an object along z each frame: forward at its own Move speed when useSet_Key is set,
 * otherwise back at the scene speed. It destroys the object once it is more than 20 units outside
 * the z range from myAttackMinPos to myAttackMaxPos, and does nothing while no GameMainData
 * exists.
 */
using UnityEngine;

public class ScreenOBJMove : MonoBehaviour
{
    [Tooltip("用户手动设置移动速度")]
    public bool useSet_Key;
    [Tooltip("前进速度")]
    public float Move;//速度
    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance != null)
        {
            Vector3 NewPos = gameObject.transform.position;
            if (useSet_Key)
            {
                NewPos.z += Move * Time.deltaTime;
            }
            else
            {
                NewPos.z -= GameMainData.Instance.SceneMoveSpeed * Time.deltaTime;
            }
            gameObject.transform.position = NewPos;
            if (NewPos.z < GameMainData.Instance.myAttackMinPos.z - 20f || NewPos.z > GameMainData.Instance.myAttackMaxPos.z + 20f)
            {
                Destroy(gameObject);
            }
        }
    }
}
