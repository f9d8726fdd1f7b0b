/// <summary>
/// The ball colours of the Attention pieces (AttentionDisplayPiece.Attrib.PieceColor).
/// </summary>
public enum AttentionPieceColor
{
	White = 0,
	Pink = 1,
	Yellow = 2,
	Orange = 3,
}
