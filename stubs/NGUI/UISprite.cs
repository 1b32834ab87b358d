// Stand-in for NGUI's UISprite: keeps the sprite name and fill amount.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
