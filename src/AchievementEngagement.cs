using System.Collections.Generic;
using com.ootii.Messages;

/// <summary>
/// Follows one engagement of a player warrior: the hit points of the warrior and its targets are
/// taken at the start, and what changed by the finish decides the achievement progress it made.
/// </summary>
public class AchievementEngagement
{
    private Dictionary<WQActor, float> m_hitPointsAtStart = new Dictionary<WQActor, float>();

    public AchievementEngagement( DungeonActor actor, TargetsData targets )
    {
        foreach( WQActor wqActor in Actors( actor, targets ) )
        {
            m_hitPointsAtStart[ wqActor ] = HitPoints( wqActor );
        }
    }

    /// <summary>
    /// An enemy taken from full hit points to none: DOWN_IN_ONE; two or more enemies killed: SOLO;
    /// an ally healed: DOCTOR; an ally raised from none: PRIEST; an ally hurt: FRIENDLY_FIRE; the
    /// warrior itself left with none: WHERE_IS_THE_DOCTOR.
    /// </summary>
    public void FinishEngagement( DungeonActor actor, TargetsData targets )
    {
        WQActor warrior = actor as WQActor;
        int kills = 0;

        foreach( WQActor target in Actors( null, targets ) )
        {
            float before;
            if( target == warrior || m_hitPointsAtStart.TryGetValue( target, out before ) == false )
            {
                continue;
            }

            float after = HitPoints( target );
            if( target.WQActorType == WQActor.ActorType.Enemy )
            {
                if( before > 0 && after <= 0 )
                {
                    kills++;
                    if( before >= target.GameplayAttributes.GetValueLimit( WQGameplayAttributes.AttributeType.HitPoints ) )
                    {
                        Send( AchievementsLogic.AchievementTypes.DOWN_IN_ONE );
                    }
                }
            }
            else if( after > before )
            {
                Send( before <= 0 ? AchievementsLogic.AchievementTypes.PRIEST : AchievementsLogic.AchievementTypes.DOCTOR );
            }
            else if( after < before )
            {
                Send( AchievementsLogic.AchievementTypes.FRIENDLY_FIRE );
            }
        }

        if( kills >= 2 )
        {
            Send( AchievementsLogic.AchievementTypes.SOLO );
        }

        float warriorBefore;
        if( m_hitPointsAtStart.TryGetValue( warrior, out warriorBefore ) && warriorBefore > 0 && HitPoints( warrior ) <= 0 )
        {
            Send( AchievementsLogic.AchievementTypes.WHERE_IS_THE_DOCTOR );
        }
    }

    private static IEnumerable<WQActor> Actors( DungeonActor actor, TargetsData targets )
    {
        if( actor is WQActor )
        {
            yield return actor as WQActor;
        }
        foreach( DungeonActorBoardLocation target in targets.PrimaryTargets )
        {
            WQActor wqActor = target.Actor.GetComponentInChildren<WQActor>();
            if( wqActor != null )
            {
                yield return wqActor;
            }
        }
    }

    private static float HitPoints( WQActor actor )
    {
        return actor.GameplayAttributes.GetValue( WQGameplayAttributes.AttributeType.HitPoints );
    }

    private void Send( AchievementsLogic.AchievementTypes type )
    {
        MessageDispatcher.SendMessage( this, AchievementMessages.UPDATE_COMBAT_ACHIEVEMENT, new MessageDispatcherBasicTypes.IntValue( ( int )type ), 0.0f );
    }
}
