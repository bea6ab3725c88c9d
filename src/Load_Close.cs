/*
 * Deactivates its GameObject after setTime seconds and then removes this component.
 */
using UnityEngine;

public class Load_Close : MonoBehaviour {
    public float setTime = 0.5f;
	// Use this for initialization
	void Start () {
        Invoke("Go", setTime);
    }

    void Go () {
        this.gameObject.SetActive(false);
        Destroy(this);
	}

}
