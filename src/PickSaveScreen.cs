/*
 * Runs the save-slot screen: it loads slot data into the buttons, handles slot selection and
 * deletion messages, and launches the game. Opening loads the slots and fades in. It then either
 * raises the corrupt-data popup or enables the buttons and the hardware back button. An empty slot
 * asks for a name and resets the slot; a filled slot goes straight on. Both paths pass through the
 * purchased-coins offer before StartGame writes all slots after its fade-out and sends the exit
 * message. m_slots is the shared in-memory SaveSlots; each path sets its CurrentSlot before later
 * steps read it.
 */
using UnityEngine;
using I2.Loc;
using System;

public class PickSaveScreen : MonoBehaviour
{
	private const float FADE_TIME = 0.5f;
	#region Consts
	private const string DELETE_SLOT_TITLE_LOC_ID = "TitleMenu/DELETE_SLOT_TITLE_LOC_ID";
	private const string DELETE_SLOT_MESSAGE_LOC_ID = "TitleMenu/DELETE_SLOT_MESSAGE_LOC_ID";
	private const string CONFIRM_DELETE_LOC_ID = "TitleMenu/CONFIRM_DELETE_LOC_ID";
	private const string CANCEL_DELETE_LOC_ID = "TitleMenu/CANCEL_DELETE_LOC_ID";
	private const string CREATE_SLOT_TITLE_LOC_ID = "TitleMenu/CREATE_SLOT_TITLE_LOC_ID";
	private const string NEW_GAME_SLOT_MESSAGE_LOC_ID = "TitleMenu/NEW_GAME_SLOT_MESSAGE_LOC_ID";
	private const string CONFIRM_NEW_GAME_LOC_ID = "TitleMenu/CONFIRM_NEW_GAME_LOC_ID";
	private const string CANCEL_NEW_GAME_LOC_ID = "TitleMenu/CANCEL_NEW_GAME_LOC_ID";
	private const string CONSUME_COINS_TITLE = "TitleMenu/CONSUME_COINS_TITLE";
	private const string CONSUME_COINS_DESCRIPTION = "TitleMenu/CONSUME_COINS_DESCRIPTION";
	private const string CONSUME_COINS_YES = "TitleMenu/CONSUME_COINS_YES";
	private const string CONSUME_COINS_NO = "TitleMenu/CONSUME_COINS_NO";
	private const string DEFAULT_SAVE_NAME = "Save";
	#endregion
	
	[SerializeField] SaveSlotButton[] m_slotButtons = null;
	[SerializeField] MapUIFade m_layerFade = null;
	[SerializeField] IAPShopPanelBase m_iapShop = null;
	
	private MessageDispatcherUtility.Listener[] m_listeners;
	private Alvivik.AlphaTransition m_transition;
	/// <summary>
	/// The in-memory copy of all slots; edits made here reach storage only through SlotsSave or
	/// DeleteSlots.
	/// </summary>
	SaveSlots m_slots;
	
	private void Awake()
	{
		m_transition = new Alvivik.AlphaTransition ( GetComponent<CanvasGroup> (), -1f );
		m_listeners = MessageDispatcherUtility.CreateAndAddListeners (
		new MessageDispatcherUtility.Listener ( "TITLE_MENU__ON_SLOT_SELECTED", DoSlotSelection ),
		new MessageDispatcherUtility.Listener ( "TITLE_MENU__DELETE_SLOT", DeleteSlot ),
		new MessageDispatcherUtility.Listener ( "TITLE_MENU__OPEN_SLOTS", OpenSlots )
		);
	}

	private void Start ()
	{
		m_transition.SetOut ();
		gameObject.SetActive(false);
	}

	private void OnDestroy ()
	{
		MessageDispatcherUtility.RemoveListeners ( m_listeners );
		HardwareBackButton.ClearListeners();
	}

	public void BackToTitleScreen ()
	{
		ClosePanel ( delegate
		{
		gameObject.SetActive ( false );
		com.ootii.Messages.MessageDispatcher.SendMessage ( "TITLE_MENU__BACK_TO_TITLE", 0f );
		} );
	}

	void ClosePanel ( Action onClose )
	{
		// Buttons are disabled before the fade so nothing can be selected while the panel closes.
		foreach ( var button in m_slotButtons )
		{
			button.EnableButton ( false );
		}
		HardwareBackButton.RemoveListener ( BackToTitleScreen );		
		com.ootii.Messages.MessageDispatcher.SendMessage ( IAPNewContentBanner.HIDE_NEW_CONTENT, 0f );
		m_transition.MoveOut ( FADE_TIME, 0f, onComplete: delegate ()
		{
			if ( onClose != null )
			{
				onClose();
			}
		} );
	}

	void OpenSlots ( com.ootii.Messages.IMessage rmessage )
	{
		LoadSlotsData ();
		gameObject.SetActive ( true );
		m_transition.MoveIn ( FADE_TIME, 0f, onComplete: delegate ()
		{
			com.ootii.Messages.MessageDispatcher.SendMessage ( IAPNewContentBanner.SHOW_NEW_CONTENT, 0f );
			// With any corrupt slot, the buttons and back button stay disabled; the popup message
			// is the only thing sent.
			if ( SaveDataManager.AnySlotCorrupt() )
			{
				//show popup
				com.ootii.Messages.MessageDispatcher.SendMessage ( this, "TITLE_MENU__SHOW_CORRUPT_DATA_POPUP", null, com.ootii.Messages.EnumMessageDelay.IMMEDIATE );
			}
			else
			{
				foreach ( var button in m_slotButtons )
				{
					button.EnableButton ( true );
				}
				HardwareBackButton.AddListener ( BackToTitleScreen );
			}
		} );
	}

	private void LoadSlotsData ( SaveSlots newSlots = null )
	{
		// A null argument reloads the data from SaveDataManager; otherwise the given object is
		// reused as is.
		m_slots = newSlots == null ? SaveDataManager.Load ( SaveDataManager.DataListNames.FirstSharedSaveType, false ) as SaveSlots : newSlots;
		m_slots = SaveSlotsSaveData.EnsureDataInitialized ( m_slots, m_slotButtons.Length );

		// SlotList is indexed once per button, so after EnsureDataInitialized it must hold at
		// least m_slotButtons.Length entries.
		for ( int i = 0; i < m_slotButtons.Length; i++ )
		{
			// There are three cases: valid data is shown with its corrupt flag, invalid but
			// corrupt data is shown marked as corrupt, and anything else shows an empty button.
			if ( m_slots.SlotList[i].IsValidData )
			{
				m_slotButtons[i].SetSlotData ( m_slots.SlotList[i], SaveDataManager.SaveSlotCorrupt ( i ) );
			}
			else if ( SaveDataManager.SaveSlotCorrupt ( i ) )
			{
				m_slotButtons[i].SetSlotData ( m_slots.SlotList[i], true );
			}
			else
			{
				m_slotButtons[i].ClearSlotData();
			}
		}
	}

	public void UpdateFromCloudData ()
	{
		LoadSlotsData ();
	}

	private void SelectAndLaunchSlot ()
	{
		// Always uses the first slot; when it is empty, the name becomes "Save 00" through the
		// "00" format.
		m_slots.CurrentSlot = 0;
		//start a new game
		if ( !m_slots.SlotList[m_slots.CurrentSlot].IsValidData )
		{
			StartNewGame ( "Save " + m_slots.CurrentSlot.ToString ( "00" ) );
		}
		else
		{
			CheckForIAPCoins ();
		}
	}

	private void StartNewGame ( string slotName )
	{
		// Sets the name, and ResetSlot then marks the slot valid with starting values.
		m_slots.SlotList[m_slots.CurrentSlot].SaveName = slotName;
		ResetSlot ();
		CheckForIAPCoins ();
	}

	private void DoSlotSelection ( com.ootii.Messages.IMessage message )
	{
		// The sender is matched by reference against m_slotButtons. A corrupt slot still becomes
		// CurrentSlot but starts nothing.
		var slotSelected = message.Sender as SaveSlotButton;
		if ( slotSelected != null )
		{
			for ( int i = 0; i < m_slotButtons.Length; i++ )
			{
				if ( m_slotButtons[i] == slotSelected )
				{
					m_slots.CurrentSlot = i;
					if ( !SaveDataManager.SaveSlotCorrupt ( i ) )
					{
						//if its invalid its a new game or reload previous save of this slot
						if ( !m_slots.SlotList[m_slots.CurrentSlot].IsValidData )
						{
							RequestSaveName ();
						}
						else
						{
							CheckForIAPCoins ();
						}
					}
					break;
				}
			}
		}
	}

	private void CheckForIAPCoins ()
	{
		// A positive amount triggers the consume offer; zero or less starts the game directly.
		var coinsAmount = WQIAPContentUnlocker.AmountOfPurchasedCoins ();
		if ( coinsAmount > 0 )
		{
			var description = LocalizationManager.GetTermTranslation ( CONSUME_COINS_DESCRIPTION );
			// Replaces ##NUMBER with the coin count, so 250 coins reads "250".
			description = description.Replace ( "##NUMBER", coinsAmount.ToString () );
			// Both answers start the game. Accepting first adds the coins to the current slot's
			// Gold and consumes the purchase, so a slot with 100 gold and 250 coins starts at 350.
			var popupData = new PopupData ( LocalizationManager.GetTermTranslation ( CONSUME_COINS_TITLE ),
				description,
				LocalizationManager.GetTermTranslation ( CONSUME_COINS_YES ),
				LocalizationManager.GetTermTranslation ( CONSUME_COINS_NO ),
				delegate ()
				{
					//Add coins to player data
					m_slots.SlotList[m_slots.CurrentSlot].Gold += coinsAmount;
					//remove coins from IAP
					WQIAPContentUnlocker.ConsumeCoinsPurchased ();
					StartGame ();
				},
				delegate ()
				{
					//just start the game
					StartGame ();
				} );
			com.ootii.Messages.MessageDispatcher.SendMessage ( this, "MAP__SHOW_POPUP_TWO_BUTTONS", popupData, 0f );
		}
		else
		{
			StartGame ();
		}
	}

	private void StartGame ()
	{
		HardwareBackButton.ClearListeners();
		com.ootii.Messages.MessageDispatcher.SendMessage ( "TITLE_MENU__PREPARE_EXIT", 0f );

		m_transition.MoveOut ( FADE_TIME, 0f, onComplete: delegate ()
		{
			// Saving waits for the fade-out, so the name, reset and gold changes are written
			// together.
			SaveDataManager.SlotsSave ( m_slots );
			com.ootii.Messages.MessageDispatcher.SendMessage ( this, "TITLE_MENU__EXIT", null, 0f );
		} );
	}

	private void ResetSlot ()
	{
		m_slots.SlotList[m_slots.CurrentSlot].IsValidData = true;
		//clear
		m_slots.SlotList[m_slots.CurrentSlot].CurrentRegion = "Middenland";
		m_slots.SlotList[m_slots.CurrentSlot].Gold = 0;
	}

	private void DeleteSlot ( com.ootii.Messages.IMessage message )
	{
		// The buttons stay disabled while the confirm popup is open; both answers turn them back
		// on.
		EnableButtons ( false );
		var slotSelected = message.Sender as SaveSlotButton;
		if ( slotSelected != null )
		{
			for ( int i = 0; i < m_slotButtons.Length; i++ )
			{
				if ( m_slotButtons[i] == slotSelected )
				{
					ConfirmDeleteSlot ( i );
					break;
				}
			}
		}
	}

	void EnableButtons(bool enable)
	{
		foreach(var button in m_slotButtons)
		{
			button.EnableButton(enable);
		}
	}

	private void RequestSaveName ()
	{
		var popup = new PopupInputData ( LocalizationManager.GetTermTranslation ( CREATE_SLOT_TITLE_LOC_ID ),
			LocalizationManager.GetTermTranslation ( NEW_GAME_SLOT_MESSAGE_LOC_ID ),
			DEFAULT_SAVE_NAME + " " + m_slots.CurrentSlot.ToString ( "00" ),
			new string[] { LocalizationManager.GetTermTranslation ( CONFIRM_NEW_GAME_LOC_ID ), LocalizationManager.GetTermTranslation ( CANCEL_NEW_GAME_LOC_ID ) },
			new Action<string>[] { StartNewGame, null } );
		com.ootii.Messages.MessageDispatcher.SendMessage ( this, ConfigurablePopupInputText.POPUP_INPUT_TEXT, popup, 0f );
	}

	private void ConfirmDeleteSlot ( int i )
	{
		var title = LocalizationManager.GetTermTranslation ( DELETE_SLOT_TITLE_LOC_ID );
		var description = LocalizationManager.GetTermTranslation ( DELETE_SLOT_MESSAGE_LOC_ID );
		// ##SLOTNUMBER is the zero-based index, so the first button shows "0".
		description = description.Replace ( "##SLOTNUMBER", i.ToString () );
		var yes = LocalizationManager.GetTermTranslation ( CONFIRM_DELETE_LOC_ID );
		var no = LocalizationManager.GetTermTranslation ( CANCEL_DELETE_LOC_ID );
		var popup = new PopupData ( title, description, yes, no, delegate ()
		{
			// Marks the slot empty, passes the whole set to DeleteSlots, then refreshes the
			// buttons from the in-memory object instead of reloading.
			m_slots.SlotList[i].IsValidData = false;
			SaveDataManager.DeleteSlots ( m_slots );
			LoadSlotsData ( m_slots );
			EnableButtons(true);
		}, delegate ()
		 {
			 EnableButtons(true);
		 } );
		com.ootii.Messages.MessageDispatcher.SendMessage ( this, "MAP__SHOW_POPUP_TWO_BUTTONS", popup, 0f );
	}

	/// <summary>
	/// Closes the panel, fades the layer in, enables the inventory camera, refreshes and opens the
	/// shop, then fades the layer out.
	/// </summary>
	public void OpenIAPShop ()
	{
		//fade
		ClosePanel(delegate(){
			gameObject.SetActive ( false );
			m_layerFade.MoveIn(FADE_TIME,()=>{
				com.ootii.Messages.MessageDispatcher.SendMessage("MAP__ENABLE_INVENTORY_CAMERA", 0f);
				m_iapShop.UpdateScreen();
				m_iapShop.OpenPanel();
				m_layerFade.MoveOut(FADE_TIME);
			});
		});
	}
}
