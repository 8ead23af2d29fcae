// Stand-in for NGUI's UIFilledSprite: a UISprite drawn another way; as nothing is drawn, it is a UISprite.
public class UIFilledSprite : UISprite
{
}
