/*
 * Base letter board whose GetLetterTransform returns null unless a subclass overrides it.
 */
using UnityEngine;

public class JackpotLetterBoard : MonoBehaviour
{
    public virtual Transform GetLetterTransform(SolreVel.JackpotAlphabetType letterType)
    {
        return null;
    }
}
