/*
 * Counts a Text number up or down from Value to GoTo, then removes itself.
 */
using UnityEngine.UI;
using UnityEngine;

public class SetNumberAdd : MonoBehaviour {
    public float Value;
    public float GoTo;
    public Text TxtObj;
    float Add;
	// Use this for initialization
	void Start () {
        TxtObj = gameObject.GetComponent<Text>();
        // Add is half the gap per second, so the count always takes about two seconds; 0 to 100
        // runs at 50 per second. Equal values remove the component at the first Update without
        // changing the text.
        Add = (GoTo - Value) * 0.5f;
    }
	
	// Update is called once per frame
	void Update () {
        // Shown values are floored, and the last frame shows floor(GoTo) exactly.
        Value += Add * Time.deltaTime;
        if (Add > 0 )
        {
            if (GoTo <= Value)
            {
                TxtObj.text = "" + Mathf.FloorToInt(GoTo);
                Destroy(this);
            }
            else
            {
                TxtObj.text = "" + Mathf.FloorToInt(Value);
            }
        }
        else if (Add < 0)
        {
            if (GoTo >= Value)
            {
                TxtObj.text = "" + Mathf.FloorToInt(GoTo);
                Destroy(this);
            }
            else
            {
                TxtObj.text = "" + Mathf.FloorToInt(Value);
            }
        }
        else
        {
            Destroy(this);
        }
	}
}
