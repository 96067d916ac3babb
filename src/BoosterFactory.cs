/// <summary>
/// Maps a BoosterType to a new handler object and reports through the out flag whether that handler
/// needs the player to pick a target. LuckyShot and ExtraMinute clear the flag, and ExtraMinute
/// also receives the timer. A type with no matching branch returns null with the flag left true.
/// </summary>
public class BoosterFactory
{

	public static BoosterBase CreateBoosterHandler(BoosterType type, TimerScript timer, out bool shouldWaitForInput)
	{
		BoosterBase boosterHandler = null;

		shouldWaitForInput = true;

		if(type == BoosterType.LuckyShot)
		{
			boosterHandler = new BoosterLuckyShot();

			shouldWaitForInput = false;
		}
		else if(type == BoosterType.Shield)
			boosterHandler = new BoosterShield();
		else if(type == BoosterType.Ghost)
			boosterHandler = new BoosterGhost();
		else if(type == BoosterType.Bomb)
			boosterHandler = new BoosterBomb();
		else if(type == BoosterType.LongShot)
			boosterHandler = new BoosterLongShot();
		else if(type == BoosterType.ExtraMinute)
		{
			boosterHandler = new BoosterExtraMinute { Timer = timer };

			shouldWaitForInput = false;
		}
		else if(type == BoosterType.Sticky)
			boosterHandler = new BoosterSticky();

		return boosterHandler;
	}

}
