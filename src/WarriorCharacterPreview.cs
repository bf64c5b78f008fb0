/*
 * Character preview driven by warrior sheet messages. Opening the sheet or the tavern loads the
 * model from a WQWarriorData, a colour message recolours the current instance, and unloading the
 * sheet destroys the model. The listener array and model loading are inherited from
 * CharacterModelPreview.
 */
using com.ootii.Messages;
using Alvivik;
using UnityEngine;

public class WarriorCharacterPreview : CharacterModelPreview
{
    protected override void CreateListeners()
    {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener("MAP__LOAD_WARRIOR_SHEET", LoadCharacterPreview),
            new MessageDispatcherUtility.Listener("MAP__UPDATE_WARRIOR_COLOR", UpdateCharacterColor),
            new MessageDispatcherUtility.Listener("MAP__LOAD_WARRIOR_TAVERN", LoadCharacterPreview),
            new MessageDispatcherUtility.Listener("MAP__UNLOAD_WARRIOR_SHEET", DestroyModel)
        );
    }

    private void LoadCharacterPreview(IMessage rmessage)
    {
        // The message data must be a WQWarriorData; anything else passes null.
        LoadModelWithData(rmessage.Data as WQWarriorData);
    }

    private void DestroyModel(IMessage rmessage)
    {
        DestroyCharacterPreview();
    }

    private void UpdateCharacterColor(IMessage message)
    {
        ColorScheme color = message.Data as ColorScheme;
        // Needs a model already loaded, since it calls the current instance directly.
        m_warriorInstance.SetColour(color);
    }
}
