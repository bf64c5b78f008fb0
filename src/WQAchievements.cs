/*
 * Keeps a single achievements component alive across scene loads, routes "show" and "reset"
 * achievement messages to a game-services achievements manager, and builds the achievement table
 * once that manager and the save data are ready. Awake registers the message listeners, creates
 * the manager and starts its asynchronous Init. When Init reports SUCCESS, a coroutine waits for
 * SaveDataManager, then builds one Achievement per id, submits each, and finally calls
 * AchievementsLogic.Initialize. The manager field is shared state: the listener lambdas and every
 * Achievement's submit callback all reach the same instance. OnDestroy undoes the listener
 * registration, using the listener array as its sign that Awake got past the duplicate check.
 */
using System.Collections;
using System.Collections.Generic;
using Alvivik.GameServices;
using UnityEngine;

/// <summary>
/// At most one instance is meant to survive: any later instance removes its own component in Awake
/// before registering anything, so messages are never handled twice.
/// </summary>
public class WQAchievements : MonoBehaviour
{
    #region Members - Private

    /// <summary>
    /// Created in Awake and never replaced, so the lambdas registered in Awake and the
    /// SubmitAchievement callbacks handed to every Achievement all act on this one manager.
    /// </summary>
    private Alvivik.GameServices.Achievements m_achievementsManager;
    /// <summary>
    /// Stays null until Initialise runs to the end with valid id data; if the manager fails to
    /// initialise or AchievementsIds has no valid data, it is never filled.
    /// </summary>
    private Achievement[] m_achievementData;
    /// <summary>
    /// Holds the listeners returned by CreateAndAddListeners so OnDestroy can remove exactly those;
    /// it stays null on a duplicate instance, which is what OnDestroy checks.
    /// </summary>
    private MessageDispatcherUtility.Listener[] m_listeners;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Runs the duplicate check first, then registers listeners and creates the manager. The
    /// lambdas read m_achievementsManager when a message arrives, not when they are built, so they
    /// pick up the manager assigned just after them.
    /// </summary>
    private void Awake()
    {
        // The search includes this component itself, because Awake runs on a live object, so a
        // count above one means another instance already exists, for example one kept from an
        // earlier scene by DontDestroyOnLoad.
        if ( FindObjectsOfType( typeof( WQAchievements ) ).Length > 1 )
        {
            Debug.Log( "WQAchievements cannot be created as there is already one" );
            // Only this component is destroyed, not its GameObject; m_listeners is still null
            // here, so OnDestroy's guard returns before any removal is attempted.
            DestroyImmediate( this );
            // Leaving here keeps the duplicate from adding a second set of listeners or starting a
            // second manager.
            return;
        }

        // Keeps the whole GameObject across scene changes, which is why a copy placed in a later
        // scene hits the check above.
        DontDestroyOnLoad( this.gameObject );

        // Both messages are forwarded straight to the manager; the message payload is ignored.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners( new MessageDispatcherUtility.Listener[] {
            new MessageDispatcherUtility.Listener( AchievementMessages.SHOW_ACHIEVEMENTS, msg => m_achievementsManager.ShowAchievements() ),
            new MessageDispatcherUtility.Listener( AchievementMessages.RESET_ACHIEVEMENTS, msg => m_achievementsManager.ResetAchievements() ) } );

        m_achievementsManager = new Alvivik.GameServices.Achievements();
        // Init reports back through OnInitializationCompleted; the table of achievements is not
        // built until that callback arrives with SUCCESS.
        m_achievementsManager.Init( OnInitializationCompleted );
    }

    /// <summary>
    /// Removes what Awake registered. The null check stops a duplicate instance, which returned
    /// before creating listeners, from touching AchievementsLogic or the dispatcher.
    /// </summary>
    protected void OnDestroy()
    {
        if ( m_listeners == null )
        {
            return;
        }

        // Called whenever this instance passed the duplicate check, even when Initialise never
        // reached AchievementsLogic.Initialize because Init failed or id data was invalid.
        AchievementsLogic.RemoveListeners();

        MessageDispatcherUtility.RemoveListeners( m_listeners, true );
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Any status other than SUCCESS ends the setup here: no coroutine starts, m_achievementData
    /// stays null, and only the show and reset listeners remain active.
    /// </summary>
    private void OnInitializationCompleted( Alvivik.GameServices.Achievements.Status status )
    {
        if ( status == Alvivik.GameServices.Achievements.Status.SUCCESS )
        {
            // The coroutine runs on this MonoBehaviour, so Unity stops it if the component is
            // destroyed or its GameObject is deactivated before it finishes.
            StartCoroutine( Initialise() );
        }
    }

    #endregion

    #region Methods - Private

    /// <summary>
    /// Builds the achievement table in three ordered steps: wait for save data, create and submit
    /// every achievement, then initialise AchievementsLogic. Nothing is built if the id data is
    /// invalid.
    /// </summary>
    private IEnumerator Initialise()
    {
        // Yields one frame at a time until SaveDataManager reports ready; there is no timeout, so
        // if save data never initialises the coroutine keeps waiting and no achievement is
        // created.
        while ( SaveDataManager.IsInitialized == false )
        {
            yield return null;
        }

        // Every GetAchievementId call below depends on this check; when it fails, the method ends
        // without building the table, submitting anything or calling AchievementsLogic.Initialize.
        if ( AchievementsIds.HasValidData() == true )
        {
            // Each entry pairs an id from AchievementsIds with the value 1, a check from
            // AchievementsLogic, the manager's SubmitAchievement as callback, and one of two
            // message names. SOLO, DOCTOR, TANK, WITH_LUCK, KEEP_GOING, WHERE_IS_THE_DOCTOR,
            // PRIEST, DOPPLEGANGERS and BEFORE_YOU_CAN_SEE_ME use POST_COMBAT_CHECK; every other
            // entry uses POST_UPDATE_CHECK. Adding an achievement means adding its id type, its
            // AchievementsLogic check and an entry here, choosing the matching message.
            m_achievementData = new Achievement[]
            {
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.BEASTMAN_KILLER ),
                    1,
                    AchievementsLogic.BeastManKiller,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.SOLO ),
                    1,
                    AchievementsLogic.Solo,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.DOWN_IN_ONE ),
                    1,
                    AchievementsLogic.DownInOne,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TROLL_SLAYER ),
                    1,
                    AchievementsLogic.TrollSlayer,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.DOCTOR ),
                    1,
                    AchievementsLogic.Doctor,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TANK ),
                    1,
                    AchievementsLogic.Tank,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.HEROIC ),
                    1,
                    AchievementsLogic.Heroic,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.LEGENDARY ),
                    1,
                    AchievementsLogic.Legendary,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.WITH_LUCK ),
                    1,
                    AchievementsLogic.WithLuck,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.KEEP_GOING ),
                    1,
                    AchievementsLogic.KeepGoing,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.COMPULSIVE_SHOPPER ),
                    1,
                    AchievementsLogic.CompulsiveShopper,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.I_AM_NOT_DRUNK ),
                    1,
                    AchievementsLogic.ImNotDrunk,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TRAVELLER ),
                    1,
                    AchievementsLogic.Traveller,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.AN_INTERESTING_JOURNEY ),
                    1,
                    AchievementsLogic.AnInterestingJourney,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.WHERE_IS_THE_DOCTOR ),
                    1,
                    AchievementsLogic.WhereIsTheDoctor,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.PRIEST ),
                    1,
                    AchievementsLogic.Priest,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.ON_THE_ROCKS ),
                    1,
                    AchievementsLogic.OnTheRocks,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.SUNDAY_ROAST ),
                    1,
                    AchievementsLogic.SundayRoast,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.FLOOR_IS_LAVA ),
                    1,
                    AchievementsLogic.FloorIsLava,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.GOLD_FEVER ),
                    1,
                    AchievementsLogic.GoldFever,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.DOPPLEGANGERS ),
                    1,
                    AchievementsLogic.Dopplegangers,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MIDDENLAND ),
                    1,
                    AchievementsLogic.Middenland,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.REIKLAND ),
                    1,
                    AchievementsLogic.Reikland,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.CHICKEN ),
                    1,
                    AchievementsLogic.Chicken,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.BEFORE_YOU_CAN_SEE_ME ),
                    1,
                    AchievementsLogic.BeforeYouCanSeeMe,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_COMBAT_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.FRIENDLY_FIRE ),
                    1,
                    AchievementsLogic.FriendlyFire,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_00 ),
                    1,
                    AchievementsLogic.MD_00,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_01 ),
                    1,
                    AchievementsLogic.MD_01,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_02 ),
                    1,
                    AchievementsLogic.MD_02,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_03 ),
                    1,
                    AchievementsLogic.MD_03,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_04 ),
                    1,
                    AchievementsLogic.MD_04,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_05 ),
                    1,
                    AchievementsLogic.MD_05,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_06 ),
                    1,
                    AchievementsLogic.MD_06,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_07 ),
                    1,
                    AchievementsLogic.MD_07,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_08 ),
                    1,
                    AchievementsLogic.MD_08,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.MD_09 ),
                    1,
                    AchievementsLogic.MD_09,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_01 ),
                    1,
                    AchievementsLogic.RK_01,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_02 ),
                    1,
                    AchievementsLogic.RK_02,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_03 ),
                    1,
                    AchievementsLogic.RK_03,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_04 ),
                    1,
                    AchievementsLogic.RK_04,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_05 ),
                    1,
                    AchievementsLogic.RK_05,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_06 ),
                    1,
                    AchievementsLogic.RK_06,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_07 ),
                    1,
                    AchievementsLogic.RK_07,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_08 ),
                    1,
                    AchievementsLogic.RK_08,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_09 ),
                    1,
                    AchievementsLogic.RK_09,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.RK_10 ),
                    1,
                    AchievementsLogic.RK_10,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_01 ),
                    1,
                    AchievementsLogic.TB_01,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_02 ),
                    1,
                    AchievementsLogic.TB_02,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_03 ),
                    1,
                    AchievementsLogic.TB_03,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_04 ),
                    1,
                    AchievementsLogic.TB_04,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_05 ),
                    1,
                    AchievementsLogic.TB_05,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_06 ),
                    1,
                    AchievementsLogic.TB_06,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TB_07 ),
                    1,
                    AchievementsLogic.TB_07,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK ),
                new Achievement(
                    AchievementsIds.GetAchievementId( AchievementsIds.ACHIEVEMENT_TYPE.TALABECLAND ),
                    1,
                    AchievementsLogic.Talabecland,
                    m_achievementsManager.SubmitAchievement,
                    AchievementMessages.POST_UPDATE_CHECK )
            };

            // Each achievement is submitted once, straight after the whole array exists and before
            // AchievementsLogic is initialised.
            foreach ( Achievement achievement in m_achievementData )
            {
                achievement.Submit();
            }

            // Runs last, after the table is built and every entry submitted, and only on the
            // valid-data path; OnDestroy's call to AchievementsLogic.RemoveListeners is its
            // counterpart.
            AchievementsLogic.Initialize();
        }
    }

    #endregion
}
