/*
 * An empty behaviour that adds nothing to the object it is on.
 */
using UnityEngine;

public class enemy : MonoBehaviour
{
}
