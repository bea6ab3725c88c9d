/*
 * Scrolls the beam texture sideways every frame by writing to the LineRenderer's shared material,
 * which changes every renderer that uses that material.
 */
using UnityEngine;

// 激光控制器
public class PlayerLaserController : MonoBehaviour
{
    private LineRenderer line;

    private void Awake() {
        line = GetComponent<LineRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        line.sharedMaterial.mainTextureScale = new Vector2(20, 1);
        line.sharedMaterial.mainTextureOffset = line.sharedMaterial.mainTextureOffset - new Vector2(Time.deltaTime * 50f, 0);
    }
}
