using UnityEngine;

public class SceneWindmill_Rot : MonoBehaviour
{
    public Vector3 AxialSpeed = new Vector3(0, 0, 1);
    float Rand;
    Vector3 Rot;
    // Start is called before the first frame update
    void Start()
    {
        // Each windmill gets a random fraction (0..1) of the base speed. The starting angle equals
        // that speed vector.
        AxialSpeed *= Random.Range(0f, 1f);
        Rot = AxialSpeed;
        transform.localRotation = Quaternion.Euler(Rot);
    }

    // Update is called once per frame
    void Update()
    {
        Rot += AxialSpeed * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(Rot);
    }
}
