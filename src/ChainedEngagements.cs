/*
 * Decides whether a finished engagement sets off a follow-up engagement, and starts it. Reset
 * stores the root attacker and target and empties the chain. ShouldInitiateChainedEngagement then
 * offers the wielder role first to the attacker and then to its primary target. For each candidate
 * it tries that actor's chain devices in order, testing participant role, a range check and the
 * continuation rule. InitiateChainedEngagement appends the winning link to the chain and passes a
 * ChainedEngagementData to the supplied processor. The checks read the shared chain list, so Reset
 * must run before the first check of each new root engagement.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChainedEngagements {
    /// <summary>
    /// One link in the chain: the actor wielding the device, the actor it is aimed at, and the
    /// chain device that qualified it. When the target of the previous engagement answers back,
    /// Attacker and Target are swapped relative to that engagement.
    /// </summary>
    public class ChainedEngagement {
        public ChainedEngagement(DungeonActor attacker, DungeonActor target, WQChainedEngagementDeviceData chainedEngagementDevice) {
            Attacker = attacker;
            Target = target;
            ChainedEngagementDevice = chainedEngagementDevice;
        }

        public DungeonActor Attacker { get; protected set; }
        public DungeonActor Target { get; protected set; }
        public WQChainedEngagementDeviceData ChainedEngagementDevice { get; protected set; }
    }

    public class RootEngagementData {
        public RootEngagementData() {
        }

        /// <summary>
        /// Target is null when the root engagement had no primary targets. PassesParticipantCheck
        /// falls back to these two values while the chain is still empty.
        /// </summary>
        public void Reset(EngagementData engagementData) {
            Attacker = engagementData.Actor;
            Target = engagementData.Targets.PrimaryTargets.Count > 0 ? engagementData.Targets.PrimaryTargets[0].Actor : null;
        }

        public DungeonActor Attacker { get; protected set; }
        public DungeonActor Target { get; protected set; }
    }

    /// <summary>
    /// Loaded once by the constructor. ChainedEngagementDeviceDatasForActor offers it to every
    /// enemy, ahead of that enemy's own devices.
    /// </summary>
    WQChainedEngagementDeviceData m_deathblowDevice = null;
    RootEngagementData m_rootEngagementData = new RootEngagementData();
    /// <summary>
    /// Links started since the last Reset, in start order. It is read by the participant and
    /// continuation checks and returned as is by CurrentChain.
    /// </summary>
    List<ChainedEngagement> m_currentChain = new List<ChainedEngagement>();

    public ChainedEngagements() {
        m_deathblowDevice = Resources.Load<WQChainedEngagementDeviceData>("Gameplay/Skills/DeathBlow");
    }

    public List<ChainedEngagement> CurrentChain => m_currentChain;

    public void Reset(EngagementData rootEngagementData) {
        m_rootEngagementData.Reset(rootEngagementData);
        m_currentChain.Clear();
    }

    /// <summary>
    /// The attacker is tested first, against its first primary target. Only if it qualifies for
    /// nothing is the primary target tested as the wielder against the attacker. A dead attacker
    /// yields null without the target being tested, and so does the case where neither actor
    /// qualifies.
    /// </summary>
    public ChainedEngagement ShouldInitiateChainedEngagement(EngagementData data, DungeonGameBoard board) {
        DungeonActor attacker = data.Actor;
        DungeonActor primaryTarget = data.Targets.PrimaryTargets.Count > 0 ? data.Targets.PrimaryTargets[0].Actor : null;
        if (attacker.ActorState != DungeonActor.State.Dead) {
            WQChainedEngagementDeviceData chainedEngagementAttacker = ShouldInitiateChainedEngagement(attacker, primaryTarget, board, m_currentChain, m_rootEngagementData);
            if (chainedEngagementAttacker != null) {
                return new ChainedEngagement(attacker, primaryTarget, chainedEngagementAttacker);
            }
            else if (primaryTarget != null) {
                WQChainedEngagementDeviceData chainedEngagmentTarget = ShouldInitiateChainedEngagement(primaryTarget, attacker, board, m_currentChain, m_rootEngagementData);
                if (chainedEngagmentTarget != null) {
                    return new ChainedEngagement(primaryTarget, attacker, chainedEngagmentTarget);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The link is added before processing starts, so the checks that run when this engagement
    /// completes already count it in the chain.
    /// </summary>
    public void InitiateChainedEngagement(ChainedEngagement data, System.Action<WQEngagmentDevice, EngagementData, System.Action<EngagementData, bool>> processEngagement) {
        m_currentChain.Add(data);

        // The targeter data is used exactly as the qualifying check left it, because
        // ConfigureTargeter aimed this actor's PrimaryTargeter during PassesContinuationCheck.
        // Anything that retargets the actor between the check and this call changes who is hit.
        ChainedEngagementData chainedEngagmentData = new ChainedEngagementData(data.Attacker, data.Attacker.PrimaryTargeter.Data, data.Attacker.PrimaryDevice as EngagementDevice, data.ChainedEngagementDevice);
        processEngagement(data.Attacker.PrimaryDevice as WQEngagmentDevice, chainedEngagmentData, null);
    }

    /// <summary>
    /// Dead or knocked-down actors, and actors whose primary device is not a standard device, get
    /// null at once. Otherwise the first device in list order that passes all checks is returned.
    /// </summary>
    WQChainedEngagementDeviceData ShouldInitiateChainedEngagement(DungeonActor actor, DungeonActor desiredTarget, DungeonGameBoard board, List<ChainedEngagement> currentChain, RootEngagementData rootEngagementData) {
        if (ActorCapableOfChainedEngagement(actor)) {
            List<WQChainedEngagementDeviceData> devices = ChainedEngagementDeviceDatasForActor(actor);
            foreach (WQChainedEngagementDeviceData device in devices) {
                if (ShouldInitiateChainedEngagement(actor, device, desiredTarget, board, currentChain, rootEngagementData)) {
                    return device;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// The &amp;&amp; short-circuits left to right. A failed participant check therefore skips the
    /// random range roll, and the continuation check, which retargets the actor, runs only when
    /// both earlier checks pass.
    /// </summary>
    bool ShouldInitiateChainedEngagement(DungeonActor actor, WQChainedEngagementDeviceData chainedEngagementDeviceData, DungeonActor desiredTarget, DungeonGameBoard board, List<ChainedEngagement> currentChain, RootEngagementData rootEngagementData) {
        return
            PassesParticipantCheck(actor, chainedEngagementDeviceData, currentChain, rootEngagementData) &&
            PassesARangeCheck(actor, chainedEngagementDeviceData) &&
            PassesContinuationCheck(actor, chainedEngagementDeviceData, desiredTarget, board, currentChain, rootEngagementData);
    }

    bool PassesContinuationCheck(DungeonActor actor, WQChainedEngagementDeviceData chainedEngagementDeviceData, DungeonActor desiredTarget, DungeonGameBoard board, List<ChainedEngagement> currentChain, RootEngagementData rootEngagementData) {
        // The desired target is mandatory unless the device may change who takes part.
        bool canChain = ConfigureTargeter(actor.PrimaryTargeter, desiredTarget, !chainedEngagementDeviceData.CanAlterEngagementParticipants, board);
        if (canChain) {
            switch (chainedEngagementDeviceData.ContinueCondition) {
                case WQChainedEngagementDeviceData.ContinueChainCondition.AttackerUnchanged: {
                    // Passes when the chain is empty, or when the root attacker is this actor and
                    // every link so far was also wielded by it. Example: links wielded by A then
                    // A, with root attacker A, pass for A; a single link wielded by B makes it
                    // fail.
                    return currentChain.Count == 0 || (rootEngagementData.Attacker == actor && currentChain.Where(chainElement => chainElement.Attacker == actor).ToList().Count == currentChain.Count);
                }

                case WQChainedEngagementDeviceData.ContinueChainCondition.Never: {
                    // Passes only if this device has not been used anywhere in the chain yet, so
                    // each such device can appear at most once per chain.
                    return currentChain.Where(chainElement => chainElement.ChainedEngagementDevice == chainedEngagementDeviceData).ToList().Count == 0;
                }

                default: {
                    // An unknown condition is logged and falls through to false.
                    Debug.LogError("ChainedEngagements::PassesContinuationCheck: unknown continuation condition - " + chainedEngagementDeviceData.ContinueCondition);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the targeter's data from the board. When possible targets exist, it aims at the
    /// desired target if that target is alive and reachable, and otherwise at the closest possible
    /// target. It succeeds only if a primary target results and, when desiredTargetMustBeAvailable
    /// is set, that primary target is the desired actor. This mutates the targeter even when it
    /// returns false.
    /// </summary>
    bool ConfigureTargeter(Targeter targeter, DungeonActor desiredTarget, bool desiredTargetMustBeAvailable, DungeonGameBoard board) {
        targeter.InitialiseTargetsData(board, true);
        if (targeter.Data.AllPossibleTargets.Count > 0) {
            if (desiredTarget != null && desiredTarget.ActorState != DungeonActor.State.Dead && targeter.IsPotentialTarget(desiredTarget)) {
                targeter.RefreshTargetsData(desiredTarget, board);
            }
            else {
                targeter.RefreshTargetsData(targeter.Data.ClosestTarget(TargetsData.TargetType.Possible).Actor, board);
            }
        }

        return targeter.Data.PrimaryTargets.Count > 0 &&
            (!desiredTargetMustBeAvailable || targeter.Data.PrimaryTargets[0].Actor == desiredTarget);
    }

    bool PassesParticipantCheck(DungeonActor actor, WQChainedEngagementDeviceData chainedEngagementDeviceData, List<ChainedEngagement> currentChain, RootEngagementData rootEngagementData) {
        // The last link defines the current attacker and target. With no links yet, the root
        // engagement does.
        DungeonActor attacker = currentChain.Count > 0 ? currentChain[currentChain.Count - 1].Attacker : rootEngagementData.Attacker;
        DungeonActor target = currentChain.Count > 0 ? currentChain[currentChain.Count - 1].Target : rootEngagementData.Target;

        // Example: the root is A attacking B, so a device whose wielder type is Target passes for
        // B. If B has then answered A (a link with attacker B and target A), a Target-type device
        // passes for A instead.
        if (chainedEngagementDeviceData.WielderParticipantType == WQChainedEngagementDeviceData.ParticipantType.Attacker && actor == attacker ||
            chainedEngagementDeviceData.WielderParticipantType == WQChainedEngagementDeviceData.ParticipantType.Target && actor == target) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// One passing range check is enough. An empty InitialRangeChecks list fails.
    /// </summary>
    bool PassesARangeCheck(DungeonActor actor, WQChainedEngagementDeviceData chainedEngagementDeviceData) {
        foreach (WQChainedEngagementRangeCheck rangeCheck in chainedEngagementDeviceData.InitialRangeChecks) {
            if (PassesRangeCheck(actor, rangeCheck)) {
                return true;
            }
        }

        return false;
    }

    bool PassesRangeCheck(DungeonActor actor, WQChainedEngagementRangeCheck rangeCheck) {
        // Compares the Range of the actor's primary device with RangeToTestAgainst using the
        // configured comparison. The secondary roll happens only after that comparison passes.
        if (MathsUtility.PassesEqualityTest((actor.PrimaryDevice as WQEngagmentDevice).Range, rangeCheck.RangeEqualityTestType, rangeCheck.RangeToTestAgainst) &&
            PassesRangeStatCheck(actor, rangeCheck)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// None passes without a roll. RawChance rolls against Chance directly. CheckRandomAttribute
    /// scales Chance by how full the stat is: a stat at 6 of a limit of 10 with Chance 0.5 gives
    /// 0.3.
    /// </summary>
    bool PassesRangeStatCheck(DungeonActor actor, WQChainedEngagementRangeCheck rangeCheck) {
        if (rangeCheck.SecondaryCheck == WQChainedEngagementRangeCheck.SecondaryCheckType.None) {
            return true;
        }

        float chance = 0;
        if (rangeCheck.SecondaryCheck == WQChainedEngagementRangeCheck.SecondaryCheckType.RawChance) {
            chance = rangeCheck.Chance;
        }
        else if (rangeCheck.SecondaryCheck == WQChainedEngagementRangeCheck.SecondaryCheckType.CheckRandomAttribute) {
            float statMaxValue = (actor as WQActor).GameplayAttributes.GetValueLimit(rangeCheck.StatToTest);
            // A limit of -1 is treated as an invalid stat. It is logged and chance stays 0, so the
            // check fails. Any other secondary check type also leaves chance at 0.
            if (Mathf.Approximately(statMaxValue, -1f)) {
                Debug.LogError("ChainedEngagements::PassesRangeStatCheck - invalud stat for range check (" + rangeCheck.StatToTest + ")");
            }
            else {
                float statValue = (actor as WQActor).GameplayAttributes.GetValue(rangeCheck.StatToTest);
                chance = (statValue / statMaxValue) * rangeCheck.Chance;
            }
        }

        // Random.value is never below 0, so a chance of 0 always fails.
        if (Random.value < chance) {
            return true;
        }

        return false;
    }

    bool ActorCapableOfChainedEngagement(DungeonActor actor) {
        return actor.ActorState != DungeonActor.State.Dead && actor.ActorState != DungeonActor.State.KnockedDown && actor.PrimaryDevice.IsStandardDevice;
    }

    /// <summary>
    /// For enemies the deathblow device comes first and therefore wins over their own devices
    /// whenever it passes. After it come the data of wielded devices whose DeviceData is a
    /// WQChainedEngagementDeviceData, in Devices order.
    /// </summary>
    List<WQChainedEngagementDeviceData> ChainedEngagementDeviceDatasForActor(DungeonActor actor) {
        List<WQChainedEngagementDeviceData> datas = new List<WQChainedEngagementDeviceData>();

        if ((actor as WQActor).WQActorType == WQActor.ActorType.Enemy) {
            datas.Add(m_deathblowDevice);
        }

        foreach (WieldedDevice device in actor.Devices) {
            if (device is HasDeviceData) {
                DeviceData genericData = (device as HasDeviceData).DeviceData;
                WQChainedEngagementDeviceData chainedEngagementData = genericData as WQChainedEngagementDeviceData;
                if (chainedEngagementData != null) {
                    datas.Add(chainedEngagementData);
                }
            }
        }

        return datas;
    }
}
