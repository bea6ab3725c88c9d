/*
 * Drives the plane model on screen: it rocks the model back and forth about its local Z axis each
 * frame and recolors its materials from the player's dress info whenever the object is enabled.
 * Awake caches the child named Plane_6 and creates the material list, so ChangeColor and
 * SetPlaneColor depend on Awake having run. SetPlaneColor gathers the first material of each mesh
 * and skinned mesh under that child, skipping the tail material, then loads a dress texture and
 * applies three tint colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneModelController : MonoBehaviour
{
    public static PlaneModelController Instance;
   
    /// <summary>
    /// Starts at the enum's default value; Update rotates only when it equals Left or Right.
    /// </summary>
    private RotateDirection rotateDirection;
    private GameObject PlaneOBJ;
    private List<Material> OBJRender;
    void Awake()
    {
        Instance = this;
        PlaneOBJ = transform.GetChildByName("Plane_6").gameObject;
        OBJRender=new List<Material>();
    }
    void Start()
    {

    }
    private void OnEnable()
    {
        ChangeColor(PlayerInfo.Instance.playerPlaneModelDressInfo);
    }
    public void ChangeColor(PlaneModelDressInfo planeModelDressInfo)
    {
        Color r = PlaneModelColorToColor(planeModelDressInfo.colorR);
        Color g = PlaneModelColorToColor(planeModelDressInfo.colorG);
        Color b = PlaneModelColorToColor(planeModelDressInfo.colorB);
        // Dress IDs are offset by 1000, e.g. dressID 5 loads Color_Dress/Dress1005 and, being
        // below 2000, also receives the three tints.
        SetPlaneColor(1000+planeModelDressInfo.dressID,r, g, b);
    }
    private Color PlaneModelColorToColor(PlaneModelColor planeModelColor)
    {
        Color color = new Color();
        // Channels arrive as 0 to 255 and are scaled to Unity's 0 to 1 range, e.g. 128 becomes
        // about 0.502.
        color.r = planeModelColor.r / 255f;
        color.g = planeModelColor.g / 255f;
        color.b = planeModelColor.b / 255f;
        color.a = planeModelColor.a / 255f;
        return color;
    }
    void Update()
    {
        if (rotateDirection == RotateDirection.Left)
        {
            // Turns 0.5 degrees per frame, so swing speed follows the frame rate; at 60 fps a 90
            // degree sweep takes about three seconds.
            transform.localRotation *= Quaternion.Euler(0, 0, 0.5f);
            if(GetEulerAngle(transform.localRotation.eulerAngles).z > 45f)
            {
                rotateDirection = RotateDirection.Right;
            }
        }
        else if (rotateDirection == RotateDirection.Right)
        {
            transform.localRotation *= Quaternion.Euler(0, 0, -0.5f);
            if (GetEulerAngle(transform.localRotation.eulerAngles).z < -45f)
            {
                rotateDirection = RotateDirection.Left;
            }
        }
    }
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        // eulerAngles reports 0 to 360, so values above 180 are shifted down, e.g. 350 becomes
        // -10, letting the plus and minus 45 limits compare correctly.
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }
   
    public void SetPlaneColor(int dressID, Color colorR, Color colorG, Color colorB)
    {
        Debug.LogError("dressID:" + dressID);
        if (PlaneOBJ != null)
        {
            OBJRender.Clear();
            foreach (var renderer in PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>())
           {
               // Reading materials yields per-renderer instances, which is why the compared name
               // carries the " (Instance)" suffix.
               Material mat = renderer.materials[0];
               if (mat.name != "Tail (Instance)")
               {
                   OBJRender.Add(mat);
               }
           }

           foreach (var renderer in PlaneOBJ.GetComponentsInChildren<MeshRenderer>())
           {
               Material mat = renderer.materials[0];
               if (mat.name != "Tail (Instance)")
               {
                   OBJRender.Add(mat);
               }
           }
        }

        int id = dressID;
        // An id of 0 skips both the texture and the tints.
        if (id != 0)
        {
            Texture2D texture = (Texture2D)Resources.Load("Color_Dress/Dress" + id);
            foreach (var material in OBJRender)
            {
                material.SetTexture("_RGBColorTex", texture);
            }

            // IDs of 2000 and above get the texture but keep whatever tint colors the materials
            // already have.
            if (id > 0 && id < 2000)
            {
                Color rcolor = colorR;
                Color gcolor = colorG;
                Color bcolor = colorB;
                foreach (var material in OBJRender)
                {
                    material.SetColor("_RColor", rcolor);
                    material.SetColor("_GColor", gcolor);
                    material.SetColor("_BColor", bcolor);
                }
            }
        }
        
    }
}
