/*
 * Once a second, wraps a ground tile on a grid XYNum tiles wide. With the default values, a tile
 * more than 22 units out (SceneSize times Scale) shifts 60 units (SceneSize times XYNum) to the
 * far side, forward along z or across x.
 */
using UnityEngine;

public class ScreneAutoMove : MonoBehaviour {
    public float SceneSize = 20;
    public int XYNum = 3;
    //用来缩小场景，不会暴露修改
    float Scale = 1.1f;
	// Use this for initialization
	void Start () {
        InvokeRepeating("Go", 0.1f, 1f);
    }

    void Go()
    {
        // The z test uses a point 6 units behind the tile, while the shift is applied to its local
        // position.
        Vector3 Pos = gameObject.transform.position - (Vector3.forward * 6);
        Vector3 Pos2 = gameObject.transform.localPosition;
        if (Pos.z < -SceneSize * Scale)
        {
            Pos2.z += SceneSize * XYNum;
        }
        if (Pos.x > SceneSize * Scale)
        {
            Pos2.x -= SceneSize * XYNum;
        }
        else if (Pos.x < -SceneSize * Scale)
        {
            Pos2.x += SceneSize * XYNum;
        }
        gameObject.transform.localPosition = Pos2;
    }
}
