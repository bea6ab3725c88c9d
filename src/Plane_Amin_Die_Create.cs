/*
 * On Awake, spawns the matching death prefab from Resources/Plane at the same pose, then copies
 * the materials of each child's SkinnedMeshRenderer onto the same-named child of the spawned copy.
 */
using UnityEngine;

/// <summary>
/// 生成Die的动作，避免其他的影响
/// </summary>
public class Plane_Amin_Die_Create : MonoBehaviour {
    public string Name;

    private void Awake()
    {
        Create();
    }
    void Create()
    {
        Name = gameObject.name;
        // Stripping the suffix makes an instance named "X(Clone)" load "Plane/X_die".
        Name = Name.Replace("(Clone)", "");
        Object prefab = Resources.Load("Plane/" + Name+"_die");
        if (prefab != null)
        {
            GameObject _cloneObj = Instantiate(prefab, transform.position, transform.rotation) as GameObject;

            // Only direct children are compared, with "(Clone)" removed from both names first.
            foreach (Transform ThisDie in gameObject.transform)
            {
                foreach (Transform ThisShow in _cloneObj.gameObject.transform)
                {
                    ThisShow.name = ThisShow.name.Replace("(Clone)", "");
                    ThisDie.name = ThisDie.name.Replace("(Clone)", "");

                    if (ThisShow.name == ThisDie.name)
                    {
                        // Copies only when the death child has a SkinnedMeshRenderer; the matching
                        // child here is expected to have one too.
                        if (ThisShow.GetComponent<SkinnedMeshRenderer>() != null)
                        {
                            var objMat = ThisDie.GetComponent<SkinnedMeshRenderer>().materials;
                            ThisShow.GetComponent<SkinnedMeshRenderer>().materials = objMat;
                        }
                    }

                }
            }



        }
    }
}
