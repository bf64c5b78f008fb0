/*
 * Connects the game to a platform game-services backend. On start it builds a table of achievement
 * entries and hands it to the backend together with three sign-in callbacks. Each entry pairs an
 * id and a check from AchievementsLogic with the backend's submit call and a message constant.
 * Stored PlayerPrefs flags then decide whether to sign in automatically. Every path ends in
 * CompleteInitialization, which announces readiness and polls AchievementsLogic until it
 * initialises; when sign-in is attempted, the success or failure callback starts it. The callbacks
 * keep a persisted auth flag in step with the account and re-raise the outcome as events.
 */
using UnityEngine;

/// <summary>
/// Unity calls Awake, then Start, then OnDestroy on this component, and the overridden OnDestroy
/// chains to the Singleton base only after its own cleanup.
/// </summary>
public class GameServicesController : Singleton<GameServicesController>
{
    /// <summary>
    /// These three events are raised from the private backend callbacks at the end of the class,
    /// after the stored auth flag has been updated, or left as it was on failure.
    /// </summary>
    public event System.Action OnSignInSucceeded;
    public event System.Action OnSignInFailed;
    public event System.Action OnSignedOut;

    /// <summary>
    /// PlayerPrefs int that is 1 after a successful sign-in and 0 after a sign-out; Initialise
    /// reads it at start to decide on an automatic sign-in.
    /// </summary>
    private readonly string GAME_CENTER_AUTH_KEY = "GAME_CENTER_AUTH";
    /// <summary>
    /// PlayerPrefs int read with a default of 1, so a missing key counts as a first run; Initialise
    /// writes 0 on every start, so the first-run path is taken only while the key is absent or
    /// still 1.
    /// </summary>
    private readonly string FIRST_RUN_KEY = "GAME_SEVICES_FIRST_RUN";

    /// <summary>
    /// Reads through to the backend each time, so the value is never cached here and always matches
    /// the backend's current state.
    /// </summary>
    public bool SignedIn { get { return m_gameServices.SignedIn; } }

    /// <summary>
    /// Every platform call goes through the IGameServices interface; this initializer is the only
    /// place that chooses the Google Play implementation.
    /// </summary>
    private IGameServices m_gameServices = new GameServices_GooglePlay();
    /// <summary>
    /// Holds what CreateAndAddListeners returned so OnDestroy can remove exactly the same
    /// registrations.
    /// </summary>
    private MessageDispatcherUtility.Listener[] m_listeners;

    private void Awake()
    {
        // Registered in Awake, before Start, so a SHOW_ACHIEVEMENTS message works as soon as the
        // object exists; the lambda ignores the message and calls ShowAchievements.
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener(AchievementMessages.SHOW_ACHIEVEMENTS,
            (com.ootii.Messages.IMessage msg) => { ShowAchievements(); })
        );
    }

    private void Start()
    {
        // The field is set by its initializer, so this guard skips setup only if the field has
        // been set to null before Start runs.
        if (m_gameServices != null)
        {
            Initialise();
        }
    }

    protected override void OnDestroy()
    {
        // The registered lambda captures this, so removing it stops the dispatcher from calling
        // ShowAchievements on a destroyed component.
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);
        // AchievementsLogic is called at type level and outlives this component, so its listeners
        // are cleared here alongside the controller's own.
        AchievementsLogic.RemoveListeners();
        base.OnDestroy();
    }

    /// <summary>
    /// Builds the achievement table, passes it and the callbacks to the backend, then chooses
    /// between an automatic sign-in and starting CompleteInitialization directly; exactly one of
    /// these two paths is taken on each start.
    /// </summary>
    private void Initialise()
    {
        // Stays null when HasValidData returns false, and in that case null is what the backend
        // receives as its achievement table.
        Achievement[] achievementData = null;

        if (AchievementsIds.HasValidData() == true)
        {
            // The array has 54 slots and exactly 54 assignments follow. An enum value that casts
            // to 54 or more would throw IndexOutOfRangeException, and any slot from 0 to 53 that
            // no assignment reaches stays null. Adding an achievement type therefore means growing
            // this size as well as adding an entry.
            Achievement[] achievements = new Achievement[54];

            // Each entry goes in the slot given by its enum value cast to int, so the table is
            // indexed by ACHIEVEMENT_TYPE. Its arguments are the backend id looked up for that
            // type, the constant 1, the AchievementsLogic method, the backend's SubmitAchievement
            // as a method group, and the message constant it is paired with.
            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.BEASTMAN_KILLER] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.BEASTMAN_KILLER), 1,
                AchievementsLogic.BeastManKiller,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            // SOLO is the first entry paired with POST_COMBAT_CHECK. The others are Doctor, Tank,
            // WithLuck, KeepGoing, WhereIsTheDoctor, Priest, Dopplegangers and BeforeYouCanSeeMe;
            // every remaining entry uses POST_UPDATE_CHECK.
            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.SOLO] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.SOLO), 1,
                AchievementsLogic.Solo,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.DOWN_IN_ONE] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.DOWN_IN_ONE), 1,
                AchievementsLogic.DownInOne,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TROLL_SLAYER] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TROLL_SLAYER), 1,
                AchievementsLogic.TrollSlayer,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.DOCTOR] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.DOCTOR), 1,
                AchievementsLogic.Doctor,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TANK] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TANK), 1,
                AchievementsLogic.Tank,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.HEROIC] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.HEROIC), 1,
                AchievementsLogic.Heroic,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.LEGENDARY] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.LEGENDARY), 1,
                AchievementsLogic.Legendary,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.WITH_LUCK] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.WITH_LUCK), 1,
                AchievementsLogic.WithLuck,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.KEEP_GOING] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.KEEP_GOING), 1,
                AchievementsLogic.KeepGoing,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.COMPULSIVE_SHOPPER] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.COMPULSIVE_SHOPPER), 1,
                AchievementsLogic.CompulsiveShopper,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.I_AM_NOT_DRUNK] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.I_AM_NOT_DRUNK), 1,
                AchievementsLogic.ImNotDrunk,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TRAVELLER] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TRAVELLER), 1,
                AchievementsLogic.Traveller,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.AN_INTERESTING_JOURNEY] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.AN_INTERESTING_JOURNEY), 1,
                AchievementsLogic.AnInterestingJourney,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.WHERE_IS_THE_DOCTOR] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.WHERE_IS_THE_DOCTOR), 1,
                AchievementsLogic.WhereIsTheDoctor,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.PRIEST] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.PRIEST), 1,
                AchievementsLogic.Priest,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.ON_THE_ROCKS] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.ON_THE_ROCKS), 1,
                AchievementsLogic.OnTheRocks,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.SUNDAY_ROAST] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.SUNDAY_ROAST), 1,
                AchievementsLogic.SundayRoast,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.FLOOR_IS_LAVA] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.FLOOR_IS_LAVA), 1,
                AchievementsLogic.FloorIsLava,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.GOLD_FEVER] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.GOLD_FEVER), 1,
                AchievementsLogic.GoldFever,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.DOPPLEGANGERS] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.DOPPLEGANGERS), 1,
                AchievementsLogic.Dopplegangers,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MIDDENLAND] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MIDDENLAND), 1,
                AchievementsLogic.Middenland,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.REIKLAND] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.REIKLAND), 1,
                AchievementsLogic.Reikland,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.CHICKEN] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.CHICKEN), 1,
                AchievementsLogic.Chicken,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.BEFORE_YOU_CAN_SEE_ME] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.BEFORE_YOU_CAN_SEE_ME), 1,
                AchievementsLogic.BeforeYouCanSeeMe,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_COMBAT_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.FRIENDLY_FIRE] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.FRIENDLY_FIRE), 1,
                AchievementsLogic.FriendlyFire,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            // The MD_, RK_ and TB_ series keep the same shape, each passing the AchievementsLogic
            // method of the same name as its type. MD runs from 00 to 09, RK from 01 to 10 and TB
            // from 01 to 07, with every entry paired with POST_UPDATE_CHECK.
            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_00] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_00), 1,
                AchievementsLogic.MD_00,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_01] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_01), 1,
                AchievementsLogic.MD_01,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_02] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_02), 1,
                AchievementsLogic.MD_02,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_03] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_03), 1,
                AchievementsLogic.MD_03,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_04] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_04), 1,
                AchievementsLogic.MD_04,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_05] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_05), 1,
                AchievementsLogic.MD_05,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_06] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_06), 1,
                AchievementsLogic.MD_06,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_07] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_07), 1,
                AchievementsLogic.MD_07,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_08] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_08), 1,
                AchievementsLogic.MD_08,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.MD_09] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.MD_09), 1,
                AchievementsLogic.MD_09,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_01] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_01), 1,
                AchievementsLogic.RK_01,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_02] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_02), 1,
                AchievementsLogic.RK_02,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_03] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_03), 1,
                AchievementsLogic.RK_03,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_04] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_04), 1,
                AchievementsLogic.RK_04,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_05] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_05), 1,
                AchievementsLogic.RK_05,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_06] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_06), 1,
                AchievementsLogic.RK_06,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_07] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_07), 1,
                AchievementsLogic.RK_07,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_08] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_08), 1,
                AchievementsLogic.RK_08,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_09] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_09), 1,
                AchievementsLogic.RK_09,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.RK_10] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.RK_10), 1,
                AchievementsLogic.RK_10,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_01] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_01), 1,
                AchievementsLogic.TB_01,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_02] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_02), 1,
                AchievementsLogic.TB_02,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_03] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_03), 1,
                AchievementsLogic.TB_03,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_04] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_04), 1,
                AchievementsLogic.TB_04,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_05] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_05), 1,
                AchievementsLogic.TB_05,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_06] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_06), 1,
                AchievementsLogic.TB_06,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TB_07] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TB_07), 1,
                AchievementsLogic.TB_07,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            // This is the 54th assignment, which brings the count up to the array's declared size.
            achievements[(int)AchievementsIds.ACHIEVEMENT_TYPE.TALABECLAND] = new Achievement
            (
                AchievementsIds.GetAchievementId(AchievementsIds.ACHIEVEMENT_TYPE.TALABECLAND), 1,
                AchievementsLogic.Talabecland,
                m_gameServices.SubmitAchievement,
                AchievementMessages.POST_UPDATE_CHECK
            );

            // The table is assigned only after every entry is built, so achievementData is either
            // null or the complete table.
            achievementData = achievements;
        }

        // The three private handlers become backend callbacks, so the sign-in outcome comes back
        // through SignInSucceeded, SignInFailed or SignedOut; the first argument is passed as
        // null. This setup happens before the sign-in decision below, so the callbacks are in
        // place when SignIn is called.
        m_gameServices.Initialise(null, achievementData,
            SignInSucceeded, SignInFailed, SignedOut);

        // This flag records whether SignIn was called. When it was, a sign-in handler starts
        // CompleteInitialization; otherwise the end of this method starts it.
        bool initialisingSocialServices = false;
        // GetInt returns 0 for a key that was never written, so this branch runs only after a past
        // SignInSucceeded that no SignedOut has cleared.
        if(PlayerPrefs.GetInt(GAME_CENTER_AUTH_KEY, 0) == 1)
        {
            initialisingSocialServices = true;
            SignIn();
        }
        else if (PlayerPrefs.GetInt(FIRST_RUN_KEY, 1) == 1 && SystemLanguageIsChinese() == false)
        {
            // Without a remembered sign-in, an attempt is made only while the first-run flag is 1
            // and the system language is not Chinese. On a fresh install on an English system,
            // auth reads 0, first run reads 1 and the language check is false, so SignIn runs; on
            // a Chinese system the same install skips it.
            initialisingSocialServices = true;
            SignIn();
        }

        // This write happens whether or not a sign-in was attempted, so from the second start
        // onward only the remembered auth flag can trigger an automatic sign-in. For example,
        // after a failed first attempt both flags read 0 and no sign-in is tried.
        PlayerPrefs.SetInt(FIRST_RUN_KEY, 0);

        // After a SignIn call, the success or failure handler starts CompleteInitialization
        // itself, so starting it here as well would give a second run.
        if (initialisingSocialServices == false)
        {
            // The string overload finds the coroutine by method name, so renaming
            // CompleteInitialization means updating this string and the two in the sign-in
            // handlers.
            StartCoroutine("CompleteInitialization");
        }
    }

    /// <summary>
    /// Sends GAME_SERVICES_READY at once, with a delay of 0.0 and this controller as both sender
    /// and data, then retries AchievementsLogic.Initialize until it returns true. Each sign-in
    /// result starts a new run, so listeners can receive the ready message more than once across
    /// attempts.
    /// </summary>
    private System.Collections.IEnumerator CompleteInitialization()
    {
        com.ootii.Messages.MessageDispatcher.SendMessage(this, AchievementMessages.GAME_SERVICES_READY, this, 0.0f);

        // Wait until we can initialise game events.
        while (AchievementsLogic.Initialize() == false)
        {
            // yield return null resumes on the next frame, so Initialize is polled once per frame
            // without blocking. If it never returns true, the coroutine keeps running until the
            // GameObject is deactivated or destroyed.
            yield return null;
        }
    }

    private bool SystemLanguageIsChinese()
    {
        // The three Chinese SystemLanguage values count as Chinese; every other value, including
        // Unknown, gives false.
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// This does nothing when the backend is null or already signed in. The message argument is
    /// never read, and its null default lets callers write SignIn() with no arguments.
    /// </summary>
    public void SignIn(com.ootii.Messages.IMessage message = null)
    {
        // When already signed in, no backend call is made, so no sign-in callback fires from this
        // call.
        if(m_gameServices != null && m_gameServices.SignedIn == false)
        {
            m_gameServices.SignIn();
        }
    }

    public void SignOut()
    {
        // The backend is called only while signed in, so a second SignOut in a row does nothing.
        if(m_gameServices.SignedIn)
        {
            m_gameServices.SignOut();
        }
    }

    /// <summary>
    /// Unlike SignIn and SignOut, ShowLeaderboards, ShowAchievements and ResetAchievements forward
    /// to the backend with no SignedIn check.
    /// </summary>
    public void ShowLeaderboards()
    {
        m_gameServices.ShowAllLeaderboards(); 
    }

    /// <summary>
    /// ShowAchievements is also reached through the SHOW_ACHIEVEMENTS listener registered in Awake.
    /// </summary>
    public void ShowAchievements()
    {
        m_gameServices.ShowAchievements();
    }

    public void ResetAchievements()
    {
        m_gameServices.ResetAchievements();
    }

    /// <summary>
    /// This is the success callback handed to the backend in Initialise.
    /// </summary>
    private void SignInSucceeded()
    {
        // Remembering the success makes the next start sign in directly, without the first-run or
        // language check.
        PlayerPrefs.SetInt(GAME_CENTER_AUTH_KEY, 1);
        // This handler and SignInFailed are what start the deferred initialisation whenever
        // Initialise called SignIn.
        StartCoroutine("CompleteInitialization");

        // An event with no subscribers is null, so invoking it without this check would throw
        // NullReferenceException.
        if (OnSignInSucceeded != null)
        {
            OnSignInSucceeded();
        }
    }

    private void SignInFailed()
    {
        // Startup continues even without an account. The auth flag is left unchanged, so if it was
        // 1 the next start tries to sign in again.
        StartCoroutine("CompleteInitialization");

        // The null check is needed for the same reason as on success: raising an event with no
        // subscribers would throw.
        if (OnSignInFailed != null)
        {
            OnSignInFailed();
        }
    }

    /// <summary>
    /// The stored auth flag is cleared on every sign-out, so the next start does not sign in again.
    /// </summary>
    private void SignedOut()
    {
        PlayerPrefs.SetInt(GAME_CENTER_AUTH_KEY, 0);
        // Unlike the sign-in handlers, this handler starts no CompleteInitialization run;
        // subscribers only hear about the change of state.
        if (OnSignedOut != null)
        {
            OnSignedOut();
        }
    }
}
