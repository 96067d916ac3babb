/*
 * Builds player descriptions from server data: the array of player objects is turned into models
 * sorted by seat position. Only entries that carry a selectedBoosters array are kept, and each
 * booster id is mapped to a BoosterType before the model copies the list.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class ServerPlayerModel
{
    private ServerPlayerModel() { }

    public ServerPlayerModel(SFSObject playerInfo, List<BoosterType> playerBoosters) {
        // If any of the three keys is missing, only an error is logged; the fields keep their
        // defaults of null and 0, and Boosters returns null.
        if (playerInfo.ContainsKey("name") && playerInfo.ContainsKey("id") && playerInfo.ContainsKey("position")) {
            this.PlayerId = playerInfo.GetInt("id");
            this.Nickname = playerInfo.GetUtfString("name");
            this.PlayerPosition = playerInfo.GetInt("position");
            this.boosters = new List<BoosterType>(playerBoosters);
        } else {
            UnityEngine.Debug.LogError("Player info does not contain enough data.");
        }
    }

    public readonly String Nickname;
    public readonly Int32 PlayerId;
    public readonly Int32 PlayerPosition;

    public List<BoosterType> Boosters
    {
        get
        {
            return this.boosters;
        }
    }
    private List<BoosterType> boosters;

    private static List<BoosterType> ParseBoosterInformation(SFSArray boosterArray)
    {
        List<BoosterType> boosters = new List<BoosterType>();

        Dictionary<int, BoosterType> boosterDictionary = new Dictionary<int, BoosterType>();
        boosterDictionary[0] = BoosterType.Bomb;
        boosterDictionary[1] = BoosterType.Shield;
        boosterDictionary[2] = BoosterType.LongShot;
        boosterDictionary[3] = BoosterType.LuckyShot;
        boosterDictionary[4] = BoosterType.Ghost;
        boosterDictionary[5] = BoosterType.ExtraMinute;

		for (int i = 0; i < boosterArray.Size (); i++) {
			int boosterId = boosterArray.GetInt(i);
            // Server ids are one-based: id 1 maps to Bomb and id 3 to key 2, LongShot. An id
            // outside 1 to 6 has no key, and the lookup throws KeyNotFoundException.
            BoosterType booster = boosterDictionary[boosterId - 1];
            boosters.Add(booster);
        }

        return boosters;
    }

    public static List<ServerPlayerModel> ConstructPlayerModelObjects(SFSArray players) {
        List<ServerPlayerModel> playerModels = new List<ServerPlayerModel>();

		for (int i = 0; i < players.Size(); i++) {
            SFSObject playerInfo = (SFSObject)players.GetSFSObject(i);
            if (playerInfo.ContainsKey("selectedBoosters") == true) {
                SFSArray boosterArray = (SFSArray)playerInfo.GetSFSArray("selectedBoosters");
                List<BoosterType> boosters = ServerPlayerModel.ParseBoosterInformation(boosterArray);

                ServerPlayerModel player = new ServerPlayerModel(playerInfo, boosters);
                playerModels.Add(player);
            }
        }

        // Sorts ascending by the server seat position, so the list order follows seating rather
        // than the order the server sent.
        playerModels.Sort(delegate (ServerPlayerModel p1, ServerPlayerModel p2) {
            return p1.PlayerPosition.CompareTo(p2.PlayerPosition);
        });

        return playerModels;
    }
}
