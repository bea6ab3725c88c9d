/*
 * Spawns the visual plane for this enemy from the current enemy level, falling back to Plane_0
 * when that prefab is missing. It parents the plane here and hands its registered plane object to
 * the Enemy component. Each frame the change in yaw since the last frame is smoothed into a roll
 * on the child.
 */
using UnityEngine;

public class Enemy_CreatePlane : MonoBehaviour
{
    public GameObject PlaneOBJ;
    public float OldAngle;
    public float NowAngle;
    public float GoAngle;
    public float Use_Angle;
    // Start is called before the first frame update
    void Start()
    {
        GameObject EnemyPrefab = (GameObject)Resources.Load("EnemyPlane/Plane_" + GameMainData.Instance.EnemyLevel);
        if (EnemyPrefab != null)
        {
            PlaneOBJ = Instantiate(EnemyPrefab, transform.position, transform.rotation);
            PlaneOBJ.transform.parent = this.gameObject.transform;
        }
        else
        {
            PlaneOBJ = Instantiate((GameObject)Resources.Load("EnemyPlane/Plane_" + 0), transform.position, transform.rotation);
            PlaneOBJ.transform.parent = this.gameObject.transform;
        }
        this.gameObject.GetComponent<Enemy>().myPlaneOBJ = PlaneOBJ.GetComponent<Enemy_Register>().PlaneOBJ;
    }

    // Update is called once per frame
    void Update()
    {
        NowAngle = this.gameObject.transform.rotation.eulerAngles.y;
        // OldAngle is written in LateUpdate, so here it still holds last frame's yaw. DeltaAngle
        // wraps around, so a turn from 359 to 1 gives -2 rather than 358.
        GoAngle = Mathf.DeltaAngle(NowAngle, OldAngle);
        Use_Angle = Mathf.Lerp(Use_Angle, GoAngle, 0.5f * Time.deltaTime);

        PlaneOBJ.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Use_Angle*50f));
        
    }

    void LateUpdate()
    {
        OldAngle = this.gameObject.transform.rotation.eulerAngles.y;
    }
}
