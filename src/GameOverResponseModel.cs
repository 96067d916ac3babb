/*
 * Turns a game-over server payload into read-only per-player records. GameOverResponseModel reads
 * the "players" array and builds one GameOverPlayerModel from each entry, in array order.
 * GetPlayerModelForNumber then finds a player record by its Position value.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class GameOverPlayerModel
{
    public readonly int Position;
    public readonly int PawnsKilled;
    public readonly int Points;
    public readonly int PointsLost;
    public readonly string SocialNetworkId;
    public readonly string Name;
    public readonly int Id;
    public readonly BoosterType[] UsedBoosters;

    /// <summary>
    /// Reads each field straight from the payload. Every key except socialNetworkId is read without
    /// a presence check.
    /// </summary>
    public GameOverPlayerModel(SFSObject parameters)
    {
        Position = parameters.GetInt("position");
        PawnsKilled = parameters.GetInt("pawnsKilled");
        Points = parameters.GetInt("points");
        PointsLost = parameters.GetInt("pointsLost");

        // socialNetworkId is optional: when the key is absent, the field becomes an empty string
        // rather than null.
        string socialNetworkId = string.Empty;
        if (parameters.ContainsKey("socialNetworkId"))
        {
            socialNetworkId = parameters.GetUtfString("socialNetworkId");
        }
        SocialNetworkId = socialNetworkId;

        Name = parameters.GetUtfString("name");
        Id = parameters.GetInt("id");

        SFSArray boostersArray = (SFSArray)parameters.GetSFSArray("usedBoosters");
        List<BoosterType> usedBoosters = new List<BoosterType>();

        // Each integer in usedBoosters is cast directly to BoosterType, so the payload's numbers
        // must match the enum's values. An empty array yields an empty UsedBoosters.
        for (int i = 0; i < boostersArray.Size(); i++)
        {
            usedBoosters.Add((BoosterType)boostersArray.GetInt(i));
        }

        UsedBoosters = usedBoosters.ToArray();
    }
}

public class GameOverResponseModel
{
    public readonly GameOverPlayerModel[] Players;

    public GameOverResponseModel(SFSObject parameters)
    {
        SFSArray playersArray = (SFSArray)parameters.GetSFSArray("players");
        List<GameOverPlayerModel> players = new List<GameOverPlayerModel>();
        for (int i = 0; i < playersArray.Size(); i++)
        {
            SFSObject item = (SFSObject)playersArray.GetSFSObject(i);
            GameOverPlayerModel model = new GameOverPlayerModel(item);
            players.Add(model);
        }

        Players = players.ToArray();
    }

    /// <summary>
    /// Linear search that returns the first player whose Position equals playerNumber, or null when
    /// none matches. Position is the key here, not the array index.
    /// </summary>
    public static GameOverPlayerModel GetPlayerModelForNumber(int playerNumber, GameOverResponseModel model)
    {
        GameOverPlayerModel playerModel = null;
        foreach (GameOverPlayerModel player in model.Players)
        {
            if (player.Position == playerNumber)
            {
                playerModel = player;
                break;
            }
        }

        return playerModel;
    }
}
