/*
 * Only holds a public array of Transforms; it has no behaviour of its own.
 */
using UnityEngine;

public class Dot_G : MonoBehaviour
{
    public Transform[] Dot;
}
