/*
 * Declares a MonoBehaviour with no fields or messages of its own, so attaching it adds no
 * behaviour.
 */
using UnityEngine;

public class ParentReference : MonoBehaviour {
}
