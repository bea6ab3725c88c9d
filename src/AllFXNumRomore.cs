/*
 * Decrements the shared GameMainData effect counter whenever this object is destroyed.
 */
using UnityEngine;

public class AllFXNumRomore : MonoBehaviour
{
    private void OnDestroy()
    {
        GameMainData.Instance.AllFXNum--;
    }
}
