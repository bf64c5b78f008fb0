/*
 * Listens for dungeon engagement, surface turn and combat result messages, and turns some of them
 * into achievement update messages. Awake registers the four listeners and OnDestroy removes them
 * again. Engagements started by a player actor are kept in a dictionary until an end message for
 * the same actor finishes and removes them. A player hit that leaves certain named targets at zero
 * hit points, or a surface turn with enough "Fire" tiles, sends UPDATE_COMBAT_ACHIEVEMENT carrying
 * the achievement type as an int.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class DungeonAchievementManager : UnityEngine.MonoBehaviour
{
    public DungeonAchievementManager()
    {
    }

    void Awake()
    {
        // The returned listener array is kept so that OnDestroy can remove exactly this set.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners( new MessageDispatcherUtility.Listener[] {
            new MessageDispatcherUtility.Listener( "DUNGEON__ENGAGEMENT_START", StartEngagement ),
            new MessageDispatcherUtility.Listener( "DUNGEON__ENGAGEMENT_END", FinishEngagement ),
			new MessageDispatcherUtility.Listener( "GAMEPLAY__SURFACE_TURN_DATA", SurfaceTurnEnded ),
			new MessageDispatcherUtility.Listener( "GAMEPLAY__COMBAT_RESULT", HandleCombatResult )
        } );
    }

    void OnDestroy()
    {
        MessageDispatcherUtility.RemoveListeners( m_listeners, true );
    }

    private void StartEngagement( com.ootii.Messages.IMessage message )
    {
        EngagementData engagementData = message.Data as EngagementData;
        // Only engagements whose actor is a player are tracked; those of any other actor type are
        // ignored here and in FinishEngagement.
        if( ( engagementData.Actor as WQActor ).WQActorType == WQActor.ActorType.Player )
        {
            // Dictionary.Add throws if this EngagementData instance is already a key, so the same
            // start must not arrive twice before its end.
            m_engagements.Add( engagementData, new AchievementEngagement( engagementData.Actor, engagementData.Targets ) );
        }
    }

    private void FinishEngagement( com.ootii.Messages.IMessage message )
    {
        EngagementData engagementData = message.Data as EngagementData;
        if( ( engagementData.Actor as WQActor ).WQActorType == WQActor.ActorType.Player )
        {
            // The end message is matched to a stored engagement by actor reference, not by key,
            // and if several share that actor only the first one found is finished and removed.
            List<KeyValuePair<EngagementData, AchievementEngagement>> engagementPairsList = m_engagements.Where( pair => ( pair.Key.Actor == engagementData.Actor ) ).ToList();
            if( engagementPairsList.Count > 0 )
            {
                AchievementEngagement engagement = engagementPairsList[0].Value;
                engagement.FinishEngagement( engagementData.Actor, engagementData.Targets );

                // Removing the engagement that had just ended
                m_engagements.Remove( m_engagements.FindKey( engagement ) );
            }
        }
    }

	private void HandleCombatResult( com.ootii.Messages.IMessage message )
    {
		CombatResult combatResult = message.Data as CombatResult;

       if( combatResult.Attacker.WQActorType == WQActor.ActorType.Player )
        {
			// Check if hit the "target" enemy
			float targetHP = combatResult.Target.GameplayAttributes.GetValue( WQGameplayAttributes.AttributeType.HitPoints );
			// A hit counts only if it did damage, was not deflected and left the target at zero or
			// fewer hit points.
			if( combatResult.Damage > 0 && !combatResult.Deflected && targetHP <= 0 )
			{

				// Wiz Zero Tutorial hit the ungor
				if( combatResult.Target.Class.name == "BeastmanUngor" )
				{
					// The enum value is sent as an int wrapped in IntValue, with no delay.
					com.ootii.Messages.MessageDispatcher.SendMessage( this, AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, new MessageDispatcherBasicTypes.IntValue( ( int )AchievementsLogic.AchievementTypes.HITTED_UNGOR ), 0.0f );
				}

				// Warrior Tutorial hit the troll
				if( combatResult.Target.Class.name == "StoneTroll" )
				{
					com.ootii.Messages.MessageDispatcher.SendMessage( this, AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, new MessageDispatcherBasicTypes.IntValue( ( int )AchievementsLogic.AchievementTypes.HITTED_TROLL ), 0.0f );
				}
			}
		}
	}

	private void SurfaceTurnEnded(com.ootii.Messages.IMessage rMessage)
    {
        int lavaTiles = 0;

        SurfaceTurnData lTurnData = rMessage.Data as SurfaceTurnData;
		// Counts the turn's surface tiles whose surface type is named "Fire".
		foreach( RoomTile lRoomTile in lTurnData.SurfaceTiles )
        {
			if( lTurnData.TileSurface( lRoomTile ).Type.Name == "Fire" )
            {
                lavaTiles += 1;
            }
        }

        // With a threshold of 5, for example, five fire tiles send the message and four do not.
        if(lavaTiles >= AchievementsLogic.FLOOR_IS_LAVA_TILES )
        {
			com.ootii.Messages.MessageDispatcher.SendMessage(this, AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, new MessageDispatcherBasicTypes.IntValue( ( int )AchievementsLogic.AchievementTypes.FLOOR_IS_LAVA), 0.0f);
        }
    }



    private MessageDispatcherUtility.Listener[] m_listeners = null;
    /// <summary>
    /// Player engagements in progress, keyed by the EngagementData from their start message.
    /// </summary>
    private Dictionary<EngagementData, AchievementEngagement> m_engagements = new Dictionary<EngagementData, AchievementEngagement>( );
}
