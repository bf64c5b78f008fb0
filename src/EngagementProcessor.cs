/*
 * Runs a root engagement and any chain of follow-ups it triggers. The public entry resets chain
 * state, uses the root device's cooldown (chained engagements do not), and delegates. Each
 * engagement turns the actor to its targets, picks the combat or device resolver, and is bracketed
 * by start and end messages. After each success ChainedEngagements may start another engagement,
 * which re-enters the private method. The caller's callback fires once, with the root data and
 * result, when the chain stops.
 */
using System;
using com.ootii.Messages;

public class EngagementProcessor {
    CombatResolution m_combatResolution;
    EngagementDeviceResolution m_engagementDeviceResolution;
    DungeonGameBoard m_board;
    ChainedEngagements m_chainedEngagements;
    /// <summary>
    /// Set on the first completion, which is the root's, and cleared at each root start. Chained
    /// links pass a null callback, which is never invoked because this is already set by then.
    /// </summary>
    Action m_onRootEngagementComplete;

    public EngagementProcessor(CombatResolution combatResolution, EngagementDeviceResolution engagementDeviceResolution, DungeonGameBoard board) {
        m_combatResolution = combatResolution;
        m_engagementDeviceResolution = engagementDeviceResolution;
        m_board = board;
        m_chainedEngagements = new ChainedEngagements();
    }

    public void ProcessEngagement(EngagementData data, Action<EngagementData, EngagementProcessor, bool> onEngagementComplete) {
        m_onRootEngagementComplete = null;
        m_chainedEngagements.Reset(data);
        WQEngagmentDevice wqEngagementDevice = data.Device as WQEngagmentDevice;
        wqEngagementDevice.GetCooldown().Use();

        ProcessEngagement(wqEngagementDevice, data, (engagementData, success) => onEngagementComplete(engagementData, this, success));
    }

    void ProcessEngagement(WQEngagmentDevice wqEngagementDevice, EngagementData data, Action<EngagementData, bool> onEngagementComplete) {
        ActorTestUtility.TurnAndFaceTarget(data.Targets, data.Actor, () => {
            EngagementResolution resolver = DetermineResolver(wqEngagementDevice);

            MessageDispatcher.SendMessage(this, "DUNGEON__ENGAGEMENT_START", data, EnumMessageDelay.IMMEDIATE);
            resolver.ProcessEngagement(data, (returnedData, engagementSuceeded) => {
                MessageDispatcher.SendMessage(this, "DUNGEON__ENGAGEMENT_END", returnedData, EnumMessageDelay.IMMEDIATE);
                // Only the first completion captures its callback, so later links cannot replace
                // the root's result.
                if (m_onRootEngagementComplete == null) {
                    m_onRootEngagementComplete = () => { onEngagementComplete(data, engagementSuceeded); };
                }

                if (engagementSuceeded) {
                    ChainedEngagements.ChainedEngagement nextChain = m_chainedEngagements.ShouldInitiateChainedEngagement(data, m_board);
                    if (nextChain != null) {
                        m_chainedEngagements.InitiateChainedEngagement(nextChain, ProcessEngagement);
                    }
                    else {
                        // The chain-complete message goes out only after at least one link, and
                        // not when a link fails.
                        if (m_chainedEngagements.CurrentChain.Count > 0) {
                            MessageDispatcher.SendMessage(this, "DUNGEON__ENGAGEMENT_CHAIN_COMPLETE", m_chainedEngagements.CurrentChain, EnumMessageDelay.IMMEDIATE);
                        }

                        m_onRootEngagementComplete();
                    }
                }
                else {
                    m_onRootEngagementComplete();
                }
            });
        });
    }

    /// <summary>
    /// Weapon data selects combat resolution; every other device uses device resolution.
    /// </summary>
    EngagementResolution DetermineResolver(WQEngagmentDevice engagementDevice) {
        if (engagementDevice.DeviceData is WQWeaponData) {
            return m_combatResolution;
        }

        return m_engagementDeviceResolution;
    }
}
