/*
 * Marker component with a public flag named empty, true by default.
 */
using UnityEngine;

public class PlaceHolder : MonoBehaviour
{
    public bool empty = true;
}
