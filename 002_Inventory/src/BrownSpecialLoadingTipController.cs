/*
 * Loading tip for this stage. Show only forwards to the base class.
 */
using UnityEngine;

public class BrownSpecialLoadingTipController : BaseLoadingTipController
{
    public override void Show(Camera camera)
    {
        base.Show(camera);
    }
}
