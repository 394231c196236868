/*
 * Keeps per-level progress (stars, best score, whether the level can be challenged) in a list that
 * is saved as one '#'-joined string under a player-data key. Init must run first. Read rebuilds
 * the list from storage or creates defaults, then openLevel unlocks levels by game-ticket count,
 * and a listener reruns that unlock whenever the ticket count changes. UpdateMessage and
 * UpdateMessageStar change the entry for ModelLevelManager's current level and save. The manager
 * is a lazily created singleton.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class ModelLevelCompleteManager
{
    const string COMPLETE_MESSAGE = "complete_message";

    List<ModelLevelCompleteMessage> completeMessages;

    public void UpdateMessage(int score, int starNum, bool isTimeLimit, bool isOpenNext)
    {
		// CurLevelID is one-based, so level 3 is at index 2.
		ModelLevelCompleteMessage message = completeMessages[ModelLevelManager.instance.CurLevelID-1];
        if (message.StarNum < starNum)
        {
            message.StarNum = starNum;
        }
        // Time-limited levels keep the lowest score, with 0 meaning no record yet, while other
        // levels keep the highest. Example: a time-limited best of 40 and a new score of 35 stores
        // 35.
        if ((isTimeLimit && (score < message.BestScore || message.BestScore == 0)) || (!isTimeLimit && score > message.BestScore))
        {
            message.BestScore = score;
        }
        // The next level sits at index CurLevelID. Unlocking it grants one game ticket while the
        // ticket count is below m_SetLevelCount.
        if (isOpenNext && !completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge)
        {
            Item item = ItemManager.instance.GetItem(ItemID.GAMETICKET);
            if (item.Count < ModelLevelManager.m_SetLevelCount)
            {
                ItemManager.instance.AddItem(ItemID.GAMETICKET, 1);
            }
            completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge = true;
        }
        
        Save();
    }


    public void UpdateMessageStar(int starNum)
    {
        ModelLevelCompleteMessage message = completeMessages[ModelLevelManager.instance.CurLevelID - 1];
        if (message.StarNum < starNum)
        {
            message.StarNum = starNum;
        }

        Save();
    }



    public int GetStarNum(int level)
    {
        return completeMessages[level - 1].StarNum;
    }

    public int NextChallengeLevel()
    {
        // Returns the zero-based index of the first locked level, 0 before Read has run, or the
        // count when all levels are open.
        if (completeMessages == null) return 0;

        for (int i = 0; i < completeMessages.Count; i++)
        {

            if (!completeMessages[i].CanChallenge)
                return i;
        }
        return completeMessages.Count;
    }

    public int GetAllStarNumber()
    {
        int starNumber = 0;
        for (int i = 0; i < completeMessages.Count; i++)
        {

            starNumber += completeMessages[i].StarNum;
        }
        return starNumber;
    }

    public void Init()
    {
        Read();
        GameEventDispatcher.addListener("ItemCountChangeEvent",new OnGameEvent(OnItemCountChangeEvent));
        openLevel();

    }
    public void OnItemCountChangeEvent(object sender, GameEvent evet)
    {
        ItemCountChangeEvent ev = (ItemCountChangeEvent)evet;
        if (ev.itemId == ItemID.GAMETICKET)
            openLevel();
    }

    void openLevel() {
		Item item = ItemManager.instance.GetItem(ItemID.GAMETICKET);
        int num = 0;
        // The ticket count, capped at m_SetLevelCount, is how many levels are opened from the
        // front. This only sets flags and never clears them.
        if (item.Count > ModelLevelManager.m_SetLevelCount)
        {
            num = ModelLevelManager.m_SetLevelCount;
        }
        else {
            num = item.Count;
        }
        for (int i = 0; i < num; i++)
        {
            completeMessages[i].CanChallenge = true;
        }
    }

    void Read()
    {
        completeMessages = new List<ModelLevelCompleteMessage>();
        if (PlayerUtils.HasKey(COMPLETE_MESSAGE))
        {
            string levelString = PlayerUtils.GetString(COMPLETE_MESSAGE, "");
            string[] ts = levelString.Split('#');

            foreach (string s in ts)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(s));
            }
            // Stored data shorter than the level count is padded with locked entries numbered
            // after it.
            for (int j = completeMessages.Count; j < ModelLevelManager.instance.getLevelNumber(); j++)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(j + 1, false));
            }
        }
        else {
            for (int j = 1; j <= ModelLevelManager.instance.getLevelNumber(); j++)
            {
                if (j == 1)
                {
                    completeMessages.Add(new ModelLevelCompleteMessage(j, true));
                }
                else
                    completeMessages.Add(new ModelLevelCompleteMessage(j, false));
            }
           
        }
		completeMessages.Sort();
    }

    void Save()
    {
        string save = string.Empty;
        for (int i = 0; i < completeMessages.Count; i++)
        {
            save += completeMessages[i].ToString() + "#";
        }
        // Drops the trailing '#' so that Read's split yields no empty last entry.
        save = save.Substring(0, save.Length - 1);
        PlayerUtils.Save(COMPLETE_MESSAGE, save);
    }

    private ModelLevelCompleteManager() { }

    static ModelLevelCompleteManager _instance;

    public static ModelLevelCompleteManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModelLevelCompleteManager();
            }
            return _instance;
        }
    }
}
