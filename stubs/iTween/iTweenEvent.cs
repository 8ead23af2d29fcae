// Stand-in for iTween's iTweenEvent: a tween set up in the editor on a scene object, played when
// the component is enabled. Its settings live in the scenes, which are not here, so it has no
// tween to play.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
}
