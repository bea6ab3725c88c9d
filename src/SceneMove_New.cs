using UnityEngine;

public class SceneMove_New : MonoBehaviour
{
    public float Hight;
    public float Speed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance != null)
        {
            // Follows the global scroll speed each frame and keeps the last value if the game data
            // is gone.
            Speed = GameMainData.Instance.SceneMoveSpeed;
        }
        Vector3 newPos = gameObject.transform.position;
        newPos.z -= Speed * Time.deltaTime;
        gameObject.transform.position = newPos;
    }
}
