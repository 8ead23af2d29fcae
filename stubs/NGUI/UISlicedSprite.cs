// Stand-in for NGUI's UISlicedSprite: a UISprite drawn another way; as nothing is drawn, it is a UISprite.
public class UISlicedSprite : UISprite
{
}
