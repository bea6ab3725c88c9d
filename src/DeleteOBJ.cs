/*
 * Destroys its GameObject DelTime seconds (5 by default) after Start.
 */
using UnityEngine;

public class DeleteOBJ : MonoBehaviour
{
    public float DelTime = 5;
    void Start()
    {
        Destroy(gameObject, DelTime);
    }
}
