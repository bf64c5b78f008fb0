/*
 * One slot in the team selection preview. When the panel is shown with a list of purchasable
 * warriors, it loads the warrior at its configured index. It shows the "LightingBase" child only
 * when that load succeeds. The clear message destroys the model and hides the base again.
 */
using com.ootii.Messages;
using Alvivik;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WarriorShopCharacterPreview : CharacterModelPreview
{
    [SerializeField]
    private int m_characterIndex;

    private GameObject m_base;

	protected override void CreateListeners()
    {
        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(
            new MessageDispatcherUtility.Listener( "MAP__SHOW_TEAM_SELECT_PANEL", LoadCharacterPreview ),
            new MessageDispatcherUtility.Listener( "MAP__CLEAR_TEAM_PREVIEW",     UnloadCharacter      )
        );

        // The child must exist under this transform; it stays hidden until a model loads.
        m_base = transform.Find( "LightingBase" ).gameObject ;
        m_base.SetActive( false ) ;
    }

    private void LoadCharacterPreview( IMessage message )
    {
        List<WQPurchasableWarrior> warriors = message.Data as List<WQPurchasableWarrior>;

        // A slot past the list's end stays empty, e.g. index 2 with two warriors.
        if ( m_characterIndex < warriors.Count )
        {
            WQWarriorData w = warriors[ m_characterIndex ].Warrior ;

            if ( LoadModelWithData( w ) )
            {
                m_base.SetActive( true ) ;
            }
        }
    }

	private void UnloadCharacter(IMessage rmessage)
	{
		DestroyCharacterPreview();
        // Hidden together with the model so an empty slot shows no base.
        m_base.SetActive( false ) ;
	}
}
