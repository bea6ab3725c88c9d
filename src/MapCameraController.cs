/*
 * Map camera component whose LateUpdate hook has an empty body.
 */
using UnityEngine;

/* 地图镜头 */
public class MapCameraController : MonoBehaviour
{
    private void LateUpdate()
    {
    }
}
