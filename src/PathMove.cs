/*
 * Moves the object along an iTween path, optionally follows a second path later, and destroys the
 * root object once the last move's time has elapsed.
 */
using UnityEngine;

public class PathMove : MonoBehaviour
{
    public Transform[] path;
    public Transform[] path1;
    public bool BossKey;

    public float StayTime;
    public float MoveTime = 15;
    public float MoveTime1;
    bool OneKey=true;
    
    void Start()
    {
        tween(path,MoveTime);
        // StayTime is compared with Time.time, so it is an absolute time: with StayTime 20, path1
        // starts on the first frame after 20 seconds of play.
        if(StayTime>0)
        {
            OneKey = false;
        }
        if (OneKey)
        {
            Destroy(transform.root.gameObject, MoveTime);
        }
    }

    void Update()
    {
        if(!OneKey)
        {
            if(StayTime<Time.time)
            {
                tween(path1, MoveTime1);
                OneKey = true;
                Destroy(transform.root.gameObject, MoveTime1);
            }
        }
    }
    
    void OnDrawGizmos()
    {

        iTween.DrawPath(path);
        iTween.DrawPath(path1);
    }

    void tween(Transform[] path,float MoveTime)
    {
        // Orientation along the path is turned off for bosses.
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", MoveTime, "orienttopath", !BossKey, "looktime", 0.6, "easetype", "easeInOutSine", "oncomplete", "complete"));
    }
}
