/*
 * Collects, once, the first material of every skinned and plain mesh renderer under this object.
 * Each frame it then writes the scene speed into their _Direction vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetShaderMV : MonoBehaviour
{
    List<Material> OBJRender = new List<Material>();
    void Start()
    {
        OBJRender.Clear();
        foreach (SkinnedMeshRenderer mesher in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            Material OBjMater = mesher.materials[0];
            OBJRender.Add(OBjMater);
        }
        foreach (MeshRenderer mesher in GetComponentsInChildren<MeshRenderer>())
        {
            Material OBjMater = mesher.materials[0];
            OBJRender.Add(OBjMater);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance != null)
        {
            foreach (Material mater in OBJRender)
            {
                // The w part is speed times timeScale minus 1, never below 0: a speed of 3 gives
                // 2, while a speed of 1 or a paused game gives 0.
                mater.SetVector("_Direction", new Vector4(0, 0, 1, Mathf.Max(0f, GameMainData.Instance.SceneMoveSpeed * Time.timeScale - 1f)));
            }
        }
    }
}
