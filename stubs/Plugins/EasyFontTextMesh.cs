// Stand-in for the EasyFontTextMesh add-on: a component that keeps the text properties TextAnimation sets; nothing is drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour {
	public enum TEXT_ANCHOR { MiddleCenter }
	public enum TEXT_ALIGNMENT { center }

	public string Text;
	public int FontSize;
	public float Size;
	public Font FontType;
	public TEXT_ANCHOR Textanchor;
	public TEXT_ALIGNMENT Textalignment;
	public Color FontColorTop, FontColorBottom, ShadowColor, OutlineColor;
	public bool EnableOutline, EnableShadow;
	public Vector3 ShadowDistance;
	public float OutLineWidth;
}
