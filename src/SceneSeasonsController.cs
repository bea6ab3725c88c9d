/*
 * Gives a scenery object a random shader variant or leaves it unchanged, then sweeps the
 * materials' _EffectArea between 0.2 and 0.8 over time. Start rolls 1 to 5: a 1 removes this
 * component, any other value is written to _ModType along with a starting area and direction.
 * Update moves the area and reverses it at the bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneSeasonsController : MonoBehaviour {

    public int Type = 1;
    public List<Material> OBJMeshRender = new List<Material>();
    private float Area;
    private float AreaAdd;

	// Use this for initialization
	void Start () {
        // Integer Random.Range excludes 6, so Rand is 1 to 5 and a 1 (about one in five) removes
        // only this component, not the object.
        int Rand = Random.Range(1, 6);
        if (Rand <= 1)
        {
            Destroy(this);
            return;
        }
        if (Rand == 2)
        {
            Area = Random.Range(0.3f, 1.0f);
        }
        else
        {
            Area = Random.Range(0.2f, 0.6F);
        }
        // Areas from 0.5 upward start shrinking, lower ones start growing.
        if (Area >= 0.5F)
        {
            AreaAdd = -1;
        }
        else
        {
            AreaAdd = 1;
        }
        if (AreaAdd == 0)
        {
            Destroy(this);
        }
        MeshRenderer[] mr = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer item in mr)
        {
            // Only each renderer's first material gets the effect and is stored for Update.
            Material mat = item.materials[0];
            OBJMeshRender.Add(mat);
            mat.SetFloat("_ModType", Rand);
            mat.SetFloat("_EffectArea", Area);
            mat.SetFloat("_MoistArea", 0);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // 0.003 per second means crossing the whole 0.2–0.8 range takes 200 seconds. A start above
        // 0.8, possible for Rand 2, shrinks into range because the upper bounce only applies while
        // growing.
        Area += AreaAdd * 0.003f * Time.deltaTime;
        if (Area <= 0.2f)
        {
            if (AreaAdd < 0)
            {
                Area = 0.2f;
                AreaAdd = 1;
            }
        }
        else if (Area >= 0.8f)
        {
            if (AreaAdd > 0)
            {
                Area = 0.8f;
                AreaAdd = -1;
            }
        }
        foreach (Material item in OBJMeshRender)
        {
            item.SetFloat("_EffectArea", Area);
        }
	}
}
