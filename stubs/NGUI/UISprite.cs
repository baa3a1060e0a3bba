// Stand-in for NGUI's UISprite.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
