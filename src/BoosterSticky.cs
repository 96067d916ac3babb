/// <summary>
/// Places a sticky pawn, which holds the pawn that lands on it, on a free cell that can hold one.
/// </summary>
public class BoosterSticky : BoosterBomb
{
	public BoosterSticky() : base(BoosterType.Sticky, PawnAttribute.Sticky)
	{
	}
}
