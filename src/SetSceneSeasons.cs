/*
 * Gives some scenery a random seasonal shader look and then slowly shrinks the effect area.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetSceneSeasons : MonoBehaviour
{
    float Area;
    float AreaAdd;
    void Start()
    {
        int Rand = UnityEngine.Random.Range(0, 6);
        // Rand is 0 to 5. A 0 or 1, two chances in six, leaves the materials untouched and removes
        // this component.
        if (Rand <= 1)
        {
            Destroy(this);
            return;
        }
        Area = UnityEngine.Random.Range(0f, 1);
        AreaAdd = -1f;
        foreach (MeshRenderer mesher in gameObject.GetComponentsInChildren<MeshRenderer>())
        {
            // Renderer.materials returns copies for each renderer, so only this object's first
            // materials change.
            Material OBjMater = mesher.materials[0];
            OBJMeshRender.Add(OBjMater);
            OBjMater.SetFloat("_ModType", Rand);
            OBjMater.SetFloat("_EffectArea", Area);
            OBjMater.SetFloat("_MoistArea", 0);
        }
    }

    public List<Material> OBJMeshRender = new List<Material>();
    // Update is called once per frame
    void Update()
    {
        // Area falls by 0.001 per second, so 0.5 takes 400 seconds to reach 0.1. It is clamped to
        // the 0.1 to 0.9 range, and because Destroy is deferred, the clamped value is still
        // written this frame.
        Area += AreaAdd * 0.001f * Time.deltaTime;
        if (Area <= 0.1f)
        {
            Area = 0.1f;
            Destroy(this);
        }
        else if(Area >= 0.9f)
        {
            Area = 0.9f;
            Destroy(this);
        }
        foreach (Material mater in OBJMeshRender)
        {
            mater.SetFloat("_EffectArea", Area);
        }
    }
}
