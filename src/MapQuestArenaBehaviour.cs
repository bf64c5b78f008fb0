/*
 * Arena variant of the generic quest behaviour: rewards come from the arena data, and launching
 * sends an arena dungeon creator with the chosen warriors in an immediate MAP__GOTO_DUNGEON
 * message.
 */
using System.Collections.Generic;
using System;
using com.ootii.Messages;

public class MapQuestArenaBehaviour : MapQuestGenericBehaviour
{
    public MapQuestArenaBehaviour(MapDungeonQuest data) : base(data)
    {
    }

    public override void OnQuestCompleted(Action<int> onAwardGold)
    {
        WQGameplayData.Rewards.AwardRewards(Data.Quest.DungeonConfig.ArenaData.Rewards, onAwardGold);
    }

    public override void LaunchQuest(List<WQWarriorData> warriorDatas)
    {
        MessageDispatcher.SendMessage(this, "MAP__GOTO_DUNGEON", new WQArenaDungeonCreator(Data.Quest.DungeonConfig.ArenaData, warriorDatas), EnumMessageDelay.IMMEDIATE);
    }
}
