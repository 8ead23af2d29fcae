// Stand-in for NGUI's UILocalizeSprite: a UISprite drawn another way; as nothing is drawn, it is a UISprite.
public class UILocalizeSprite : UISprite
{
}
