using UnityEngine;
using DG.Tweening;

/// <summary>
/// 每一个抛出的ICON的控制
/// 
/// </summary>
public class FlyIconController : MonoBehaviour
{
	/// <summary>
	/// 初始化这个Icon绕着 每个坐标的旋转
	/// </summary>
	void Start ()
	{
		// Starts each icon at a random angle between 0 and 179 degrees.
		int angle = UnityEngine.Random.Range (0, 180);
        transform.rotation = Quaternion.Euler(0, 0, angle);
	}

	/// <summary>
	/// 帧渲染更新这个旋转
	/// </summary>
	void Update ()
	{
		int rota = UnityEngine.Random.Range (10, 20);
		// Adds 10 to 19 degrees every frame, so the speed of the spin depends on frame rate.
		transform.Rotate (Vector3.left, rota);
	}
}
