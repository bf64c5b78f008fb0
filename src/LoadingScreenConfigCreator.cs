/*
 * Builds LoadingScreenConfig objects for quest dungeons, travel combat events and arenas. The list
 * overloads create one config per LoadingScreenType below NumLoadingScreenTypes, in enum order, so
 * a list index equals the screen type's value: 0 Enter, 1 ExitSuccess, 2 ExitFail. The single
 * overloads choose a description and texture by screen type. Every string passed on is used as a
 * localisation id, which the config constructor translates.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LoadingScreenConfigCreator
{
    public static List<LoadingScreenConfig> Create( QuestData questData, MapDungeonQuest.eDungeonType dungeonType )
    {
        List<LoadingScreenConfig> configList = new List<LoadingScreenConfig>();
        // Three passes with the current enum, one per real screen type.
        for( int i = 0; i < (int)LoadingScreen.LoadingScreenType.NumLoadingScreenTypes; ++i )
        {
            configList.Add( Create( questData, dungeonType, (LoadingScreen.LoadingScreenType)i ) );
        }
        return configList;
    }

    public static LoadingScreenConfig Create( QuestData questData, MapDungeonQuest.eDungeonType dungeonType, LoadingScreen.LoadingScreenType screenType )
    {
        string title = questData.DataUI.Title;
        string subTitle = string.Empty;
        string description = string.Empty;
        Texture2D texture = null;

        // Sub dungeons swap the texts: e.g. title "Quest" and subtitle "Cave" show "Cave" as the
        // title and "Quest" underneath.
        if ( dungeonType == MapDungeonQuest.eDungeonType.SUB )
        {
            title = questData.DataUI.SubTitle;
            subTitle = questData.DataUI.Title;
        }

        // Any other value leaves the description empty and the texture null, so the screen falls
        // back to the default image.
        switch (screenType) 
        {
            case LoadingScreen.LoadingScreenType.Enter:
                description = questData.DataUI.EnterDungeon;
                texture = questData.DataUI.EnterDungeonTex;
                break;
            case LoadingScreen.LoadingScreenType.ExitSuccess:
                description = questData.DataUI.ExitDungeonSuccess;
                texture = questData.DataUI.ExitDungeonSuccessTex;
                break;
            case LoadingScreen.LoadingScreenType.ExitFail:
                description = questData.DataUI.ExitDungeonFail;
                texture = questData.DataUI.ExitDungeonFailTex;
                break;
        }

        return new LoadingScreenConfig(title, subTitle, description, texture);
    }

    public static List<LoadingScreenConfig> Create( TravelEventCombat eventData )
    {
        List<LoadingScreenConfig> configList = new List<LoadingScreenConfig>();
        for ( int i = 0; i < (int)LoadingScreen.LoadingScreenType.NumLoadingScreenTypes; ++i )
        {
            configList.Add( Create( eventData, (LoadingScreen.LoadingScreenType)i ) );
        }
        return configList;
    }

    public static List<LoadingScreenConfig> Create( ArenaDungeonInitialiser arenaInitialiser )
    {
        List<LoadingScreenConfig> configList = new List<LoadingScreenConfig>();
        for ( int i = 0; i < (int)LoadingScreen.LoadingScreenType.NumLoadingScreenTypes; ++i )
        {
            configList.Add( Create( arenaInitialiser, (LoadingScreen.LoadingScreenType)i ) );
        }
        return configList;
    }

    public static LoadingScreenConfig Create( TravelEventCombat eventData, LoadingScreen.LoadingScreenType screenType )
    {
        string description = string.Empty;
        // All three event screens use this same texture whatever the screen type.
        Texture texture = Resources.Load<Texture2D>(QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE);

        switch ( screenType )
        {
            case LoadingScreen.LoadingScreenType.Enter:
                description = eventData.EnterLoadScreenText;
                break;
            case LoadingScreen.LoadingScreenType.ExitSuccess:
                description = eventData.ExitSuccessLoadScreenText;
                break;
            case LoadingScreen.LoadingScreenType.ExitFail:
                description = eventData.ExitFailLoadScreenText;
                break;
        }

        // Events have no subtitle, so an empty id is passed, which translates to empty text.
        return new LoadingScreenConfig( eventData.Title, string.Empty, description, texture );
    }

    /// <summary>
    /// The screen type is ignored: every arena screen gets the same generic ids and texture.
    /// </summary>
    private static LoadingScreenConfig Create( ArenaDungeonInitialiser arenaInitialiser, LoadingScreen.LoadingScreenType screenType )
    {
        // Loaded on each call, so the list overload calls Resources.Load three times.
        Texture texture = Resources.Load<Texture2D>(QuestPaths.FAIL_LOADING_TEXTURE_RESOURCE);
        return new LoadingScreenConfig( "LS_Generic_0000_TITLE", "LS_Generic_0000_SUBTITLE", "LS_Generic_0000_DESCRIPTION", texture );
    }
}
