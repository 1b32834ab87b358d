// Stand-in for NGUI's UILabel: keeps the text it shows.
public class UILabel : UIWidget
{
    public string text = "";
}
