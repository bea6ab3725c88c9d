using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+N"/"-N" note that CyreVik_Tools.NumberAdd puts on a copy of a changing money label: it
/// drops below the label while fading out, then removes itself.
/// </summary>
public class UI_AddMoeneyShow : MonoBehaviour {
    public float ShowTime = 1.0f;
    public float MoveSpeed = 40f;
    Text txt_OBJ;
    Color myColor;
    float nowTime;
	// Use this for initialization
	void Start () {
        txt_OBJ = gameObject.GetComponent<Text>();
        myColor = txt_OBJ.color;
        Destroy(gameObject, ShowTime);
    }
	
	// Update is called once per frame
	void Update () {
        nowTime += Time.deltaTime;
        transform.localPosition -= Vector3.up * MoveSpeed * Time.deltaTime;
        txt_OBJ.color = new Color(myColor.r, myColor.g, myColor.b, Mathf.Lerp(myColor.a, 0f, nowTime / ShowTime));
    }
}
