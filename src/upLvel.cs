using UnityEngine;

/// <summary>
/// Level-up popup spawned by subscribe.onUpBtn; it only closes itself.
/// </summary>
public class upLvel : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }





    public void onClose()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {

    }
}
