/*
 * After myTime seconds, turns off any box or sphere collider on this object, leaving the rest of
 * the object in place.
 */
using UnityEngine;
public class Boo_Kill : MonoBehaviour {

	public float Power;
	public float myTime;//MyTime“定时关闭碰撞”---特效播放完后对象还存在 所以到时关闭一下碰撞检测

	// Use this for initialization
	void Start () {
	
		Invoke ("Go",myTime);
	}
	void Go(){

		BoxCollider b=GetComponent<BoxCollider>();
		if (b!=null){
			b.enabled=false;
		}
		SphereCollider partRadius=GetComponent<SphereCollider>();
		if (partRadius!=null){
			partRadius.enabled=false;
		}

		// Removes only this script; the GameObject and its effect remain.
		Destroy(this);
	}
}
