// Stand-in for tk2d's tk2dAnimatedSprite: the older animated sprite, which plays like a
// tk2dSpriteAnimator.
public class tk2dAnimatedSprite : tk2dSpriteAnimator
{
}
