/*
 * Scrolls a looping scene segment toward negative z. Segments start Long apart according to their
 * ID, and one that passes -Long jumps forward by Long * IDNUM, for example 16 * 3 = 48 for three
 * segments.
 */
using UnityEngine;

public class SceneMove : MonoBehaviour {
    public int ID;
    public int ModleID;
    public int IDNUM;
    public float Speed;
    public float Hight;
    public float Long = 16;
	// Use this for initialization
	void Start () {
        gameObject.transform.position = Vector3.forward * Long * ID;
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 newPos = gameObject.transform.position;
        newPos.z -= Speed * Time.deltaTime;
        if (newPos.z < -Long)
        {
            newPos.z += Long * IDNUM;
        }
        gameObject.transform.position = newPos;

    }
}
