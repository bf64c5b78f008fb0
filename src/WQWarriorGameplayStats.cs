/*
 * Collects per-run combat statistics for one warrior, as a component added to its game object.
 * AddGameplayStats attaches it and subscribes handlers to combat-result, attribute-modifier and
 * knock-down messages. Each handler ignores messages not about this warrior and updates a fresh
 * WQWarriorStats. RemoveGameplayStats unsubscribes the handlers before it destroys the component.
 */
using UnityEngine;
using com.ootii.Messages;

public class WQWarriorGameplayStats : MonoBehaviour 
{
	public static void AddGameplayStats(WQActor warrior)
	{
		WQWarriorGameplayStats stats = warrior.gameObject.AddComponent<WQWarriorGameplayStats>();
		stats.Initialse(warrior);
	}
	
	public static void RemoveGameplayStats(WQActor warrior)
	{
		WQWarriorGameplayStats stats = warrior.gameObject.GetComponent<WQWarriorGameplayStats>();
		
		if(stats != null)
		{
			// Listeners are removed first so the dispatcher stops calling handlers on a component
			// being destroyed; the one-argument Destroy call resolves to Unity's Object.Destroy.
			stats.Destroy();
			Destroy(stats);
		}
	}
	
	public WQWarriorGameplayStats()
	{
		
	}
	
	public WQWarriorStats Stats
	{
		get
		{
			return m_stats;
		}
	}
	
	public void Initialse(WQActor warrior)
	{
		m_warrior = warrior;
		m_stats = new WQWarriorStats();
		
		m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
			new MessageDispatcherUtility.Listener[]
			{
				new MessageDispatcherUtility.Listener("GAMEPLAY__COMBAT_RESULT", HandleCombatResult),
				new MessageDispatcherUtility.Listener("GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED", HandleModifierApplied),
				new MessageDispatcherUtility.Listener("DUNGEON__KNOCKED_DOWN", HandleKnockDown)
			}
			);
	}
	
	public void Destroy()
	{
		MessageDispatcherUtility.RemoveListeners(m_listeners, true);
	}
	
	void HandleCombatResult(IMessage message)
	{
		CombatResult combatResult = message.Data as CombatResult;
		
		// Attacker is checked first, so a result where the warrior is both attacker and target
		// counts only as an attack.
		if(combatResult.Attacker == m_warrior)
		{
			AddAttackerStats(combatResult);
		}
		else if(combatResult.Target == m_warrior)
		{
			AddTargetStats(combatResult);
		}
	}
	
	void HandleModifierApplied(IMessage message)
	{
		WQGameplayAttributeModifierApplyData data = (message.Data as WQGameplayAttributeModifierApplyData);
			
		if(data.ApplyingActor == m_warrior)
		{
			WQGameplayAttributeModifier modifier = data.ModifierData;
			bool isHitPointsModifier = (modifier.AttributeType == WQGameplayAttributes.AttributeType.HitPoints);
			
			// Only positive hit-point modifiers applied by this warrior count as healing, rounded,
			// so 7.6 becomes 8; negative ones are ignored.
			if(isHitPointsModifier && (modifier.Value > 0.0f))
			{
				m_stats.AddDamageHealed(Mathf.RoundToInt(modifier.Value));
			}
		}
	}
	
	void HandleKnockDown(IMessage message)
	{
		WQActor warrior = message.Data as WQActor;
		
		if(warrior == m_warrior)
		{
			m_stats.AddKnockDown();
		}
	}
	
	void AddAttackerStats(CombatResult combatResult)
	{
		// Any positive damage counts as a hit even if deflected. Only undeflected damage adds to
		// damage dealt, the single-hit record and kills. Zero or negative damage counts as a miss.
		if(combatResult.Damage > 0.0f)
		{
			m_stats.AddHit();
			
			if(!combatResult.Deflected)
			{
				int damage = Mathf.RoundToInt(combatResult.Damage);
				m_stats.AddDamageDealt(damage);
				
				if(damage > m_stats.HighestSingleHitDamage)
				{
					m_stats.HighestSingleHitDamage = damage;
				}
				
				if(combatResult.Target.ActorState == DungeonActor.State.Dead)
					m_stats.AddKill();
			}
		}
		else
		{
			m_stats.AddMiss();
		}
	}
	
	void AddTargetStats(CombatResult combatResult)
	{
		if(combatResult.Damage > 0.0f)
		{
			
			// Positive damage against the warrior goes to either deflected or received; zero
			// damage records nothing.
			if(combatResult.Deflected)
			{
				m_stats.AddDamageDeflected(Mathf.RoundToInt(combatResult.Damage));
			}
			else
			{
				m_stats.AddDamageReceived(Mathf.RoundToInt(combatResult.Damage));	
			}
		}	
	}
	
	WQActor m_warrior;
	WQWarriorStats m_stats;
	MessageDispatcherUtility.Listener[] m_listeners;
}
