/*
 * Declares Title_Main, a MonoBehaviour with no members of its own.
 */
using UnityEngine;

public class Title_Main : MonoBehaviour {};
