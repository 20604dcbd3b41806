/*
 * Holds an inspector-assigned array of position transforms and has no behaviour of its own.
 */
using UnityEngine;

public class ObjectPosition : MonoBehaviour
{
    public Transform[] Objpos;
}
