/*
 * Empty behaviour component with no fields or methods of its own.
 */
using UnityEngine;

public class Share_Button : MonoBehaviour
{
}
