using UnityEngine;

public class AddMove : MonoBehaviour
{
    public Vector3 Move;

    // Update is called once per frame
    void Update()
    {
        // Move is in units per second along local axes, so speed does not depend on frame rate.
        transform.Translate(Move * Time.deltaTime);
    }
}
