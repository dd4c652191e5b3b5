// Stand-in for NGUI 2.x UILabel: a text widget (the text may hold [RRGGBB] colour markup; the scale is the font size).
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int lineWidth;
}
