/*
 * Turns the object with MiniItween toward a random rotation within ±Rot over RunTime seconds.
 * Without Auto_Rot_Key it does this once and then removes the component; with it, it repeats every
 * RunTime seconds.
 */
using UnityEngine;

public class Rot_Goto : MonoBehaviour {
    public Vector3 Pos;
    public Vector3 Rot;
    public float RunTime;
    Vector3 Add_Pos;
    Vector3 Add_Rot;
    public bool Auto_Rot_Key = false;
    // Use this for initialization
    void Start () {
        Add_Pos = Pos / RunTime;
        Add_Rot = Rot / RunTime;
        if (Auto_Rot_Key)
        {
            InvokeRepeating("RotRand", RunTime, RunTime);
        }
        else
        {
            RotRand();
            Destroy(this, RunTime);
        }
        
    }

    void RotRand()
    {
        // One random factor scales all three axes of Rot together.
        MiniItween.RotateTo(gameObject, Quaternion.Euler(Random.Range(-1f, 1f) * Rot), RunTime, false);
    }
}
