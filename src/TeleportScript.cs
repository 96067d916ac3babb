/*
 * Turns the teleport booster entries of a server-sent special cell array into forward or backward
 * directions, in array order.
 */
using UnityEngine;
using System.Collections.Generic;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class TeleportScript : MonoBehaviour 
{
	public static List<PositionAttribute> GetTeleportDirections(SFSArray specialCells)
	{
		List<PositionAttribute> result = new List<PositionAttribute>();

		for (int i = 0; i < specialCells.Size(); i++)
		{
			SFSObject sfsObject = (SFSObject)specialCells.GetSFSObject(i);
			int boosterType = sfsObject.GetInt("boosterType");
			// Entries whose booster type is not 7 are skipped, so the result can be shorter than
			// the array.
			if (boosterType == 7)
			{
				PositionAttribute direction = PositionAttribute.TeleportForward;

				bool forward = sfsObject.GetBool("forward");
				if (forward == false)
				{
					direction = PositionAttribute.TeleportBackward;
				}

				result.Add(direction);
			}
		}

		return result;
	}
}
