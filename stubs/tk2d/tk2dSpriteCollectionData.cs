// Stand-in for tk2d's tk2dSpriteCollectionData: a sprite collection; its art is not here.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
